// Stand-in storage for the Google Play Games service: JSON files under
// Application.persistentDataPath/gpgs/, so what the game stores in one run it reads back in the next.
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames
{
	internal static class LocalStore
	{
		// The one local player that signs in.
		internal const string PlayerId = "g00000000000000000001";
		internal const string PlayerName = "Local Player";

		internal static T Read<T>(string file) where T : new()
		{
			var path = PathOf(file);
			if (!File.Exists(path))
				return new T();

			return JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) ?? new T();
		}

		internal static void Write(string file, object value)
		{
			var path = PathOf(file);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
		}

		private static string PathOf(string file)
		{
			return Path.Combine(Application.persistentDataPath, "gpgs", file);
		}
	}
}
