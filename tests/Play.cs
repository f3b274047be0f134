using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValviNia.Host;
using ValviNia.Model;
using Zenject;

namespace ValviNia.Tests
{
	/// <summary>
	/// Starts the game through the host's command class, as a new process would: the saved player is
	/// read again from the data folder.
	/// </summary>
	public static class Play
	{
		public static string NewDataFolder()
		{
			return Directory.CreateTempSubdirectory("valvinia").FullName;
		}

		public static Commands Start(string data = null, string platform = null, string scene = null)
		{
			// What an earlier test left running is closed first, with the static state a new process would not have.
			Engine.Quit();
			typeof(Root).GetField("_player", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(Extensions.CoroutineExtensions).GetField("_monoView", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			((System.Collections.IList)typeof(UI.Windows.WindowsManager).GetField("_openedWindows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			typeof(UI.Windows.PopupQueue).GetField("_queue", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Collections.Generic.Queue<UI.Windows.Popup>());
			typeof(UI.Windows.PopupQueue).GetField("_showing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			return Commands.Start(data ?? NewDataFolder(), platform, scene, TextWriter.Null);
		}

		/// <summary>
		/// Boots past the splash and the preloader into the first room.
		/// </summary>
		public static Commands ToMenu(string data = null, string platform = null)
		{
			var commands = Start(data, platform);
			commands.Execute("wait 8");
			return commands;
		}

		public static DiContainer Container(string scene)
		{
			return Engine.LoadedScenes.Single(s => s.name == scene).GetRootGameObjects()
				.Select(o => o.GetComponent<SceneContext>()).Single(c => c != null).Container;
		}
	}
}
