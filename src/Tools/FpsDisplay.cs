/*
 * Creates an empty GuiDrawer message and hands it to GuiDrawer.Draw when the component starts.
 */
using UnityEngine;
using Redist.Core;

namespace ValviNia.Tools
{
	public class FpsDisplay : MonoBehaviour
	{
		private float _deltaTime;
		private readonly GuiDrawer.Message _message = new GuiDrawer.Message(string.Empty);

		private void Start()
		{
			GuiDrawer.Draw(_message);
		}

		private void Update()
		{
		}
	}
}
