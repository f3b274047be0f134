// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin, a sign-in service). One local
// player (LocalStore.PlayerId / PlayerName) signs in whenever the device is online
// (Application.internetReachability). Scores (the player's best per board) and unlocked achievements
// are kept in persistentDataPath/gpgs/scores.json and achievements.json. Callbacks run at once. Google's
// achievements and leaderboard screens are written to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private const string SCORES = "scores.json";
		private const string ACHIEVEMENTS = "achievements.json";

		private static PlayGamesPlatform _instance;
		private readonly ISavedGameClient _savedGame;
		private bool _authenticated;

		private PlayGamesPlatform()
		{
			_savedGame = new LocalSavedGameClient(this);
		}

		public static bool DebugLogEnabled { get; set; }

		// Made with the default configuration on first use, as the plugin does.
		public static PlayGamesPlatform Instance
		{
			get { return _instance ?? (_instance = new PlayGamesPlatform()); }
		}

		public ISavedGameClient SavedGame
		{
			get { return _savedGame; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		// Makes this platform the one UnityEngine.Social reports to.
		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = Application.internetReachability != NetworkReachability.NotReachable;
			callback(_authenticated);
		}

		public bool IsAuthenticated()
		{
			return _authenticated;
		}

		public string GetUserId()
		{
			return _authenticated ? LocalStore.PlayerId : "0";
		}

		public string GetUserDisplayName()
		{
			return _authenticated ? LocalStore.PlayerName : string.Empty;
		}

		// Keeps the best (highest) score per board.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (_authenticated)
			{
				var scores = LocalStore.Read<Dictionary<string, long>>(SCORES);
				long best;
				if (!scores.TryGetValue(board, out best) || score > best)
				{
					scores[board] = score;
					LocalStore.Write(SCORES, scores);
				}
			}

			if (callback != null)
				callback(_authenticated);
		}

		// The board holds the local player's best only: one row, rank 1 (none before a first report).
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			var rows = new List<IScore>();
			long best;
			if (_authenticated && rowCount > 0 && LocalStore.Read<Dictionary<string, long>>(SCORES).TryGetValue(leaderboardId, out best))
				rows.Add(new PlayGamesScore(LocalStore.PlayerId, best, 1));

			callback(new LeaderboardScoreData(leaderboardId, rows.ToArray()));
		}

		// Only the local player is known.
		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
			callback(userIds
				.Where(id => _authenticated && id == LocalStore.PlayerId)
				.Select(id => (IUserProfile)new PlayGamesUserProfile(id, LocalStore.PlayerName))
				.ToArray());
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			if (_authenticated)
			{
				var unlocked = LocalStore.Read<List<string>>(ACHIEVEMENTS);
				if (!unlocked.Contains(achievementId))
				{
					unlocked.Add(achievementId);
					LocalStore.Write(ACHIEVEMENTS, unlocked);
				}
			}

			if (callback != null)
				callback(_authenticated);
		}

		// Null before sign-in, as the plugin returns.
		public Achievement GetAchievement(string achievementId)
		{
			if (!_authenticated)
				return null;

			return new Achievement { IsUnlocked = LocalStore.Read<List<string>>(ACHIEVEMENTS).Contains(achievementId) };
		}

		// Google's screen is written to the log, "[gpgs] ..." lines: the board's rows, rank, player and score; the
		// callback then reports as if the player closed it.
		public void ShowLeaderboardUI(string leaderboardId, LeaderboardTimeSpan span, Action<UIStatus> callback)
		{
			if (_authenticated)
				LoadScores(leaderboardId, LeaderboardStart.TopScores, 25, LeaderboardCollection.Public, span, data =>
				{
					Debug.Log("[gpgs] leaderboard " + leaderboardId + " (" + span + ")" + (data.Scores.Length == 0 ? ": no scores" : ""));
					foreach (var score in data.Scores)
						Debug.Log("[gpgs]   " + score.rank + ". " + LocalStore.PlayerName + " " + score.value);
				});

			if (callback != null)
				callback(_authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
		}

		// The achievements the service holds, each with its state (only unlocked ones are kept).
		public void ShowAchievementsUI(Action<UIStatus> callback)
		{
			if (_authenticated)
			{
				var unlocked = LocalStore.Read<List<string>>(ACHIEVEMENTS);
				Debug.Log("[gpgs] achievements" + (unlocked.Count == 0 ? ": none unlocked" : ""));
				foreach (var id in unlocked)
					Debug.Log("[gpgs]   " + id + " unlocked");
			}

			if (callback != null)
				callback(_authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
		}
	}

	public class PlayGamesScore : IScore
	{
		internal PlayGamesScore(string userId, long value, int rank)
		{
			userID = userId;
			this.value = value;
			this.rank = rank;
		}

		public string userID { get; private set; }

		public long value { get; private set; }

		public int rank { get; private set; }
	}

	public class PlayGamesUserProfile : IUserProfile
	{
		internal PlayGamesUserProfile(string id, string userName)
		{
			this.id = id;
			this.userName = userName;
		}

		public string userName { get; private set; }

		public string id { get; private set; }
	}
}
