/*
 * Forwards Unity application callbacks to injected signals. Quitting fires ApplicationClose.
 * Pausing fires ApplicationPause and reports app activation or deactivation to analytics. Key-down
 * events fire KeyPressed.
 */
using UnityEngine;
using ValviNia.Signals;
using ValviNia.Analytics;
using Zenject;

namespace ValviNia
{
	public class MonoView : MonoBehaviour
	{
		[Inject] private ApplicationPause _applicationPause;

		[Inject] private ApplicationClose _applicationClose;

		[Inject] private KeyPressed _keyPressed;

		private void OnApplicationQuit()
		{
			_applicationClose.Fire();
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			_applicationPause.Fire(pauseStatus);
			if (pauseStatus)
			{
				Events.AppDeactivate();
			}
			else
			{
				Events.AppActivate();
			}
		}

		private void OnGUI()
		{
			var e = UnityEngine.Event.current;
			if (e.type != EventType.KeyDown)
			{
				return;
			}
			// Key-down events without a key code, such as character input events, are dropped.
			if (e.keyCode == KeyCode.None)
			{
				return;
			}
			_keyPressed.Fire(e.keyCode);
		}
	}
}
