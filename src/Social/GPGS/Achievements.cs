/*
 * Thin static wrappers over Google Play Games achievements: Unlock is skipped with a log line when
 * SocialPlatform is not logged in and passes no completion callback otherwise, and IsUnlocked
 * reads the flag of the achievement found by id.
 */
using ValviNia.Model.Legacy.JSON;
using GooglePlayGames;
using Redist.Core;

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
			// Without a Google sign-in (the game-room builds) nothing is reported unlocked.
			return Get(id).With(a => a.IsUnlocked);
		}

		private static GooglePlayGames.BasicApi.Achievement Get(string id)
		{
			return PlayGamesPlatform.Instance.GetAchievement(id);
		}
	}
}
