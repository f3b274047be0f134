using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValviNia.Configurations;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Rooms;
using ValviNia.UI;

namespace ValviNia.Host
{
	/// <summary>
	/// The player's commands: wait, look, click, tap, swap, type, key, pause, resume, offline, online and quit. A
	/// test drives the game through the same class.
	/// </summary>
	public class Commands
	{
		public const float FrameTime = 1f / 30;

		// How a command that takes arguments is written.
		private static readonly Dictionary<string, string> Usage = new Dictionary<string, string>
		{
			{ "wait", "wait SECONDS" }, { "tap", "tap X Y" }, { "swap", "swap X1 Y1 X2 Y2" }, { "type", "type NAME [TEXT]" }, { "key", "key KEYCODE" }
		};

		private readonly TextWriter _output;

		private Commands(TextWriter output)
		{
			_output = output;
		}

		public bool Quit
		{
			get { return Engine.QuitRequested; }
		}

		/// <summary>
		/// Registers the scenes, points the save folder, the platform and the first room, and loads
		/// the first scene (build index 0 unless named).
		/// </summary>
		public static Commands Start(string data, string platform, string scene, TextWriter output, string room = null)
		{
			if (data != null)
			{
				Engine.PersistentDataPath = Path.GetFullPath(data);
			}
			Engine.Reset();
			Scenes.Register();
			GameServer.Server.Register();
			if (platform != null)
			{
				Resources.Load<Config>("Config").SelectedPlatform = (Config.Platform)Enum.Parse(typeof(Config.Platform), platform, true);
			}
			if (room != null)
			{
				Resources.Load<Config>("Config").DefaultRoom = (RoomId)Enum.Parse(typeof(RoomId), room, true);
			}
			if (scene == null)
			{
				SceneManager.LoadScene(0);
			}
			else
			{
				SceneManager.LoadScene(scene);
			}
			var commands = new Commands(output);
			commands.Run(1);
			return commands;
		}

		public void Execute(string line)
		{
			var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			if (Usage.TryGetValue(words[0], out var usage) && words.Length < usage.Split(' ').Count(w => !w.StartsWith("[")))
			{
				_output.WriteLine("usage: " + usage);
				return;
			}
			switch (words[0])
			{
				case "wait":
					Run((int)Math.Ceiling(Number(words[1]) / FrameTime));
					return;
				case "look":
					Look();
					return;
				case "click":
					Click(string.Join(" ", words.Skip(1)));
					break;
				case "tap":
					Tap(new Vector2(Number(words[1]), Number(words[2])));
					break;
				case "swap":
					Swap(new Coords((int)Number(words[1]), (int)Number(words[2])), new Coords((int)Number(words[3]), (int)Number(words[4])));
					break;
				case "type":
					Type(words[1], string.Join(" ", words.Skip(2)));
					break;
				case "key":
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "pause":
					Engine.Pause(true);
					break;
				case "resume":
					Engine.Pause(false);
					break;
				case "offline":
					Engine.InternetReachability = NetworkReachability.NotReachable;
					break;
				case "online":
					Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				case "quit":
					Engine.Quit();
					return;
				default:
					_output.WriteLine("unknown command: " + words[0]);
					return;
			}
			Run(1);
		}

		public void Run(int frames)
		{
			for (var i = 0; i < frames && !Engine.QuitRequested; i++)
			{
				Engine.Step(FrameTime);
			}
		}

		/// <summary>
		/// Every active object with its texts, buttons and sounds, indented by depth.
		/// </summary>
		public string Look()
		{
			var text = new StringBuilder();
			// A board item is one line: its parts are left out.
			foreach (var gameObject in Engine.AllObjects.Where(o => o.activeInHierarchy && o.GetComponentInParent<ItemView>() == o.GetComponent<ItemView>()))
			{
				var line = new string(' ', 2 * Depth(gameObject.transform)) + gameObject.name;
				var label = gameObject.GetComponent<TMP_Text>();
				if (label != null && !string.IsNullOrEmpty(label.text))
				{
					line += " \"" + label.text + "\"";
				}
				var item = gameObject.GetComponent<ItemView>();
				if (item != null && item.Item != null)
				{
					line += " " + item.Item;
				}
				var input = gameObject.GetComponent<TMP_InputField>();
				if (input != null)
				{
					line += " [input \"" + input.text + "\"]";
				}
				var button = gameObject.GetComponent<Button>();
				if (button != null)
				{
					line += button.interactable ? " [button]" : " [button, off]";
				}
				var audio = gameObject.GetComponent<AudioSource>();
				if (audio != null)
				{
					line += " [" + (audio.clip != null ? audio.clip.name : "no clip") + ", volume "
						+ audio.volume.ToString("0.##", CultureInfo.InvariantCulture) + (audio.isPlaying ? ", playing]" : "]");
				}
				text.AppendLine(line);
			}
			_output.Write(text);
			return text.ToString();
		}

		private void Click(string name)
		{
			var target = Engine.AllObjects.LastOrDefault(o => o.activeInHierarchy && o.name == name);
			if (target == null)
			{
				_output.WriteLine("nothing named " + name);
				return;
			}
			Press(target);
		}

		/// <summary>
		/// Enters the text into the named input field, as the keyboard would.
		/// </summary>
		private void Type(string name, string text)
		{
			var target = Engine.AllObjects.LastOrDefault(o => o.activeInHierarchy && o.name == name);
			if (target == null || target.GetComponent<TMP_InputField>() == null)
			{
				_output.WriteLine("no input named " + name);
				return;
			}
			target.GetComponent<TMP_InputField>().text = text;
		}

		/// <summary>
		/// The window mask while it is shown (it covers the screen), otherwise the topmost active object
		/// (the last in hierarchy order) with a collider within half a unit of the point: UI objects have none.
		/// </summary>
		private void Tap(Vector2 point)
		{
			var target = Mask() ?? Engine.AllObjects.LastOrDefault(o => o.activeInHierarchy
				&& Vector2.Distance((Vector2)o.transform.position, point) <= .5f && o.GetComponent<Collider2D>() != null);
			if (target == null)
			{
				_output.WriteLine("nothing at " + point.x + " " + point.y);
				return;
			}
			Press(target);
		}

		/// <summary>
		/// Drags from one board cell into its neighbour, as a finger does.
		/// </summary>
		private void Swap(Coords from, Coords to)
		{
			var mask = Mask();
			if (mask != null)
			{
				Engine.PointerDown(mask);
				Engine.PointerEnter(mask);
				Engine.PointerUp(mask);
				return;
			}
			// The item on top is dragged, not the plate under it.
			var views = Engine.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<ItemView>())
				.Where(v => v is ISelectable && v.Item != null).ToList();
			var first = views.FirstOrDefault(v => v.Position == from);
			var second = views.FirstOrDefault(v => v.Position == to);
			if (first == null || second == null)
			{
				_output.WriteLine("no item at " + (first == null ? from : to));
				return;
			}
			Engine.PointerDown(first.gameObject);
			Engine.PointerEnter(second.gameObject);
			Engine.PointerUp(second.gameObject);
		}

		private static GameObject Mask()
		{
			return Engine.AllObjects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<WindowMask>() != null);
		}

		private static void Press(GameObject target)
		{
			Engine.PointerDown(target);
			Engine.PointerUp(target);
			Engine.Click(target);
		}

		private static int Depth(Transform transform)
		{
			var depth = 0;
			for (var parent = transform.parent; parent != null; parent = parent.parent)
			{
				depth++;
			}
			return depth;
		}

		private static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}
	}
}
