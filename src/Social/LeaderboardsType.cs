/*
 * Names the three leaderboard kinds that scores can be posted to.
 */
namespace ValviNia.Social
{
	public enum LeaderboardsType
	{
		Classic,
		Global,
		Time
	}
}
