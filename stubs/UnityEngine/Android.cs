// Stand-in for Unity's Android bridge (a device stand-in): calls do nothing, return defaults (an object result is a
// new do-nothing AndroidJavaObject) and are written to the log, one line each: "[android] com.x.Y.method(args)".
// The id plugin's GetAndroidID is answered with the device's own id, made once per data folder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string _path;

		public AndroidJavaObject(string className, params object[] args)
		{
			_path = className;
			Log("new " + className, args);
		}

		// A handle that logs nothing when made (a class, or an object a call returned).
		internal AndroidJavaObject()
		{
		}

		private static AndroidJavaObject Handle(string path)
		{
			return new AndroidJavaObject { _path = path };
		}

		public void Call(string methodName, params object[] args)
		{
			Log(_path + "." + methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(_path + "." + methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Log(_path + "." + methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(_path + "." + methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("[android] " + _path + "." + fieldName);
			return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)Handle(_path + "." + fieldName) : default;
		}

		public void Dispose()
		{
		}

		private static T Result<T>(string call, object[] args)
		{
			var text = Log(call, args);
			if (typeof(T) == typeof(string) && call.EndsWith(".GetAndroidID")) return (T)(object)AndroidId();
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)Handle(text) : default;
		}

		// Settings.Secure.ANDROID_ID: 16 hex digits, kept in the data folder so that every start reads the same.
		private static string AndroidId()
		{
			var file = Path.Combine(Application.persistentDataPath, "android_id");
			if (!File.Exists(file))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(file, new System.Random().NextInt64().ToString("x16"));
			}
			return File.ReadAllText(file);
		}

		private static string Log(string call, object[] args)
		{
			var text = call + "(" + string.Join(", ", (args ?? new object[0]).Select(Format)) + ")";
			Debug.Log("[android] " + text);
			return text;
		}

		private static string Format(object arg)
		{
			if (arg == null) return "null";
			if (arg is string s) return "\"" + s + "\"";
			if (arg is AndroidJavaObject o) return o._path;
			return Convert.ToString(arg, CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			_path = className;
		}
	}
}
