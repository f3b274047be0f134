// Stand-in for GooglePlayGames.BasicApi (Google Play Games plugin): configuration, leaderboard and UI
// types, as the game uses them.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			/// <summary>
			/// EnableSavedGames records nothing in this stub, and Build always returns a default
			/// configuration. In the plugin, this call turns on saved-games support in the
			/// configuration that gets built.
			/// </summary>
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2
	}

	public enum LeaderboardCollection
	{
		Public = 1
	}

	public enum LeaderboardTimeSpan
	{
		Weekly = 2
	}

	public enum DataSource
	{
		ReadCacheOrNetwork = 1
	}

	public enum UIStatus
	{
		Valid = 1,
		NotAuthorized = -3
	}

	public class LeaderboardScoreData
	{
		internal LeaderboardScoreData(string id, IScore[] scores)
		{
			Id = id;
			Scores = scores;
		}

		public string Id { get; private set; }

		public IScore[] Scores { get; private set; }
	}

	public class Achievement
	{
		public bool IsUnlocked { get; internal set; }
	}
}
