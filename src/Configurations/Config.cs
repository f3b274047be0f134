/*
 * Build configuration asset holding the build type, platform, version numbers, default room and
 * feature flags. BuildFolder is stored in PlayerPrefs under DefaultBuildLocation, not in the
 * asset, and reads as an empty string until set.
 */
namespace ValviNia.Configurations {
	using Rooms;
	using UnityEngine;

	public class Config : ScriptableObject {
		public Build SelectedBuild;
		public Platform SelectedPlatform;

		public string BuildFolder {
			get {
				if(PlayerPrefs.HasKey("DefaultBuildLocation")) return PlayerPrefs.GetString("DefaultBuildLocation");
				return string.Empty;
			}
			set { PlayerPrefs.SetString("DefaultBuildLocation", value); }
		}

		public string BundleVersion = string.Empty;
		public int BundleVersionCode;
		public bool TutorEnabled = true;
		public bool CloudSync = true;
		public bool Developer;
		public RoomId DefaultRoom;
		// Where the game server is reached; empty means the build's own address.
		public string ServerUrl = string.Empty;

		public enum Build {
			Test,
			Release
		}

		public enum Platform {
			Android,
			GameRoomFree,
			GameRoomPaid,
			IOS
		}
	}
}
