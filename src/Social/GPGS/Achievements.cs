using ValviNia.Model.Legacy.JSON;
using GooglePlayGames;

namespace ValviNia.Social.GPGS
{
	public class Achievements
	{
		public static void Unlock(string id)
		{
			if (!SocialPlatform.Logined)
			{
				Debug.Log("GPGS not authed");
				return;
			}

			PlayGamesPlatform.Instance.UnlockAchievement(id, null);
		}

		public static bool IsUnlocked(string id)
		{
			return Get(id).IsUnlocked;
		}

		private static GooglePlayGames.BasicApi.Achievement Get(string id)
		{
			return PlayGamesPlatform.Instance.GetAchievement(id);
		}
	}
}
