// Stand-in for UnityEngine's Application, SystemInfo, Screen, PlayerPrefs (a JSON file under persistentDataPath),
// Debug (stdout / stderr), WWW (in-process handlers), GUIStyle/GUIUtility and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Russian = 30
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static RuntimePlatform platform => Engine.Platform;
		public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor;
		public static string persistentDataPath => Engine.PersistentDataPath;
		public static string identifier => "com.example.candyhouse";
		/// <summary>
		/// Always English in this stub; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => Engine.InternetReachability;
		public static int targetFrameRate { get; set; } = -1;

		// Sends OnApplicationQuit to all and sets Engine.QuitRequested.
		public static void Quit()
		{
			Engine.Quit();
		}

		public static void OpenURL(string url)
		{
			// Only prints the URL here; Unity opens it in the browser or the matching app.
			Console.WriteLine("[url] " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "stand-in-device-0001";
		public static string deviceModel => "Stand-in Device";
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class PlayerPrefs
	{
		private static string _file;
		private static JObject _values = new JObject();

		private static JObject Values
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (file == _file) return _values;
				_file = file;
				_values = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
				return _values;
			}
		}

		public static bool HasKey(string key) => Values[key] != null;

		public static string GetString(string key) => GetString(key, "");

		public static string GetString(string key, string defaultValue)
		{
			return Values[key] is JValue v && v.Type == JTokenType.String ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Every SetString writes the file at once in this stub. Unity keeps changes in memory
			// until Save is called or the application quits.
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			var values = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			File.WriteAllText(_file, values.ToString(Formatting.Indented));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("[exception] " + exception);
		}
	}

	// A request is answered by the handler registered for its host (in-process); any other fails as off line.
	public class WWW : IDisposable
	{
		private static readonly Dictionary<string, Func<string, byte[], string>> _handlers =
			new Dictionary<string, Func<string, byte[], string>>(StringComparer.OrdinalIgnoreCase);
		private string _text;
		private string _error;

		// Stand-in only: handler(url, postData or null) returns the response text; an exception becomes the error.
		public static void RegisterHandler(string host, Func<string, byte[], string> handler)
		{
			_handlers[host] = handler;
		}

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			Func<string, byte[], string> handler = null;
			if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && _handlers.TryGetValue(uri.Host, out handler))
			{
				try
				{
					_text = handler(url, postData);
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
				return;
			}
			_error = "Cannot resolve destination host";
		}

		/// <summary>
		/// The request is answered completely inside the constructor, so isDone is always true
		/// here. Unity's WWW finishes asynchronously and has to be polled or yielded on.
		/// </summary>
		public bool isDone => true;
		public string text => _text ?? "";
		public string error => _error;

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}
