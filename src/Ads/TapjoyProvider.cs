/*
 * Serves rewarded video from one Tapjoy placement. Initialize hooks the SDK's static events and
 * connects; each connect success creates the placement and requests content, and regaining
 * internet connects again. Tick polls Ready and raises OnReady once per load, and a video start
 * re-arms it. Show keeps the caller's callback until the SDK reports completion (true) or an error
 * (false). In the OSX editor it reports ready, and every show succeeds at once.
 */
namespace ValviNia.Ads
{
	using System;
	using Analytics;
	using Tools;
	using UnityEngine;
	using Zenject;
	using Tapjoy = TapjoyUnity.Tapjoy;
	using TJPlacement = TapjoyUnity.TJPlacement;

	public class TapjoyProvider : IAdProvider, IInitializable, IDisposable, ITickable
	{
		private TJPlacement _placement;
		private bool _wasReady;
		private string _sdkKey;
		private const string PLACEMENT_NAME = "ValviNia_video";

		public event Action OnReady;
		private event Action<bool> AfterShowCallback;

		public TapjoyProvider([InjectOptional(Id = "sdkKey")] string sdkKey)
		{
			// A missing or empty key becomes the empty string, which is what happens on platforms
			// where the installer binds none.
			_sdkKey = string.IsNullOrEmpty(sdkKey) ? string.Empty : sdkKey;
		}
		
		public string Name
		{
			get { return "TapJoy"; }
		}

		public bool Available { get { return true; } }

		public bool Ready
		{
			get
			{
				return 
					Application.platform == RuntimePlatform.OSXEditor || 
					_placement != null && _placement.IsContentAvailable() ;
			}
		}
		
		public void Show(Action<bool> callback)
		{
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				callback?.Invoke(true);
				return;
			}
			
			// Without content it asks for more and fails this show at once; before a successful
			// connect there is no placement to ask.
			if (_placement == null || !_placement.IsContentAvailable())
			{
				_placement?.RequestContent();
				callback?.Invoke(false);
				return;
			}

			// Only one callback is held, so a second Show replaces the first.
			AfterShowCallback = callback;
			_placement.ShowContent();
		}

		public void Initialize()
		{
			Tapjoy.OnConnectSuccess += OnTapjoyConnect;
			TJPlacement.OnVideoStart += OnVideoStart;
			TJPlacement.OnVideoComplete += OnVideoComplete;
			TJPlacement.OnVideoError += OnVideoError;
			Internet.GotConnected += InternetOnGotConnected;
			
			Tapjoy.Connect(_sdkKey);
		}

		private void InternetOnGotConnected()
		{
			Tapjoy.Connect(_sdkKey);
		}
		
		public void Dispose()
		{
			Tapjoy.OnConnectSuccess -= OnTapjoyConnect;
			TJPlacement.OnVideoStart -= OnVideoStart;
			TJPlacement.OnVideoComplete -= OnVideoComplete;
			TJPlacement.OnVideoError -= OnVideoError;
			Internet.GotConnected -= InternetOnGotConnected;
		}
		
		private void OnVideoStart(TJPlacement placement)
		{
			// Clearing the flag re-arms Tick, so OnReady fires again once the next video has
			// loaded.
			_wasReady = false;
			_placement.RequestContent();
		}

		private void OnTapjoyConnect()
		{
			_placement = TJPlacement.CreatePlacement(PLACEMENT_NAME);
			_placement.RequestContent();
		}

		private void OnVideoError(TJPlacement placement, string error)
		{
			Debug.Log("Tapjoy error = " + error);
			AfterShowCallback?.Invoke(false);
		}

		private void OnVideoComplete(TJPlacement placement)
		{
			AfterShowCallback?.Invoke(true);
			AfterShowCallback = null;
		}

		public void Tick()
		{
			// OnReady is raised on the first tick that sees Ready, not on every frame while it
			// stays ready.
			if (_wasReady || !Ready)
				return;
			
			_wasReady = true;
			OnReady?.Invoke();
		}
	}
}
