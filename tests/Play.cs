using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValviNia.Extensions;
using ValviNia.Host;
using ValviNia.Model;
using ValviNia.SoundFX;
using ValviNia.UI.Windows;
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
			// A new process would also start without these: the signed-in service, the coroutines' host
			// and the steps that wait for a cloud load.
			Social.SocialPlatform.Initialized = false;
			typeof(Extensions.CoroutineExtensions).GetField("_monoView", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(Model.CloudSaves.Cloud).GetField("LoadDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// The window stack, the popup queue, the sounds just played and the loaded assets are statics that a new
			// process starts without.
			foreach (var field in new[] { typeof(WindowsManager).GetField("_openedWindows", BindingFlags.NonPublic | BindingFlags.Static),
				typeof(PopupQueue).GetField("_queue", BindingFlags.NonPublic | BindingFlags.Static), typeof(Sounds).GetField("_currentlyPlaying", BindingFlags.NonPublic | BindingFlags.Static) })
				field.FieldType.GetMethod("Clear").Invoke(field.GetValue(null), null);
			typeof(PopupQueue).GetField("_showing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			((IDictionary<string, Object>)typeof(Resources).GetField("_cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			// The platform defaults to that of Config.json.
			return Commands.Start(data ?? NewDataFolder(), platform ?? "Android", scene, TextWriter.Null);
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

		/// <summary>
		/// Leaves the level through its exit dialog and the finish window, then lets the menu come in.
		/// </summary>
		public static void LeaveLevel(Commands commands, int seconds)
		{
			commands.Execute("key Escape");
			commands.Execute("wait 1");
			commands.Execute("click Accept");
			commands.Execute("wait 2");
			commands.Execute("click Accept");
			commands.Execute("wait " + seconds);
		}

		public static DiContainer Container(string scene)
		{
			return Engine.LoadedScenes.Single(s => s.name == scene).GetRootGameObjects()
				.Select(o => o.GetComponent<SceneContext>()).Single(c => c != null).Container;
		}
	}
}
