// Stand-in for UnityEngine.Social: forwards to the active social platform (set by
// GooglePlayGames.PlayGamesPlatform.Activate); without one, every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active == null)
			{
				if (callback != null)
					callback(false);
				return;
			}

			Active.ReportScore(score, board, callback);
		}
	}
}
