using UnityEngine;
using UnityEngine.UI;
using ValviNia.Cheats;
using Zenject;

namespace ValviNia.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The developer build's first scene: the cheat panel with its toggle button and the block
		/// prefabs. The panel loads Main itself.
		/// </summary>
		private static void CheatsScene()
		{
			var context = Context();
			var installer = context.gameObject.AddComponent<CheatsInstaller>();
			context.Installers = new MonoInstaller[] { installer };

			// The panel slides out by its width on F1 or its button.
			var panel = Add<RectTransform>("CheatsMenu");
			panel.sizeDelta = new Vector2(300, 0);
			var menu = panel.gameObject.AddComponent<CheatsMenu>();
			var blocks = new GameObject("Blocks").transform;
			blocks.SetParent(menu.transform);
			var button = new GameObject("CheatsButton").AddComponent<Button>();
			button.transform.SetParent(menu.transform);
			menu.Set("_root", blocks).Set("_button", button);
			installer.Set("_menu", menu).Set("_blocksPrefabs", new Block[]
			{
				Resources.Load<MainBlock>("Prefabs/Cheats/MainBlock"), Resources.Load<GameBlock>("Prefabs/Cheats/GameBlock")
			});
		}
	}
}
