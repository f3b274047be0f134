/*
 * Declares a leaderboard backend. Post submits a score to the board of a LeaderboardsType, and
 * GetRows fetches rows by a string id. Convert turns a type into such a string.
 */
using System;
using System.Collections.Generic;

namespace ValviNia.Social
{
	public interface ILeaderboardsProvider
	{
		event Action<string> BecameLeader;
		string Convert(LeaderboardsType type);
		void GetRows(string id, Action<IEnumerable<LeaderboardInfo>> callback = null);
		void Post(LeaderboardsType id, int score, Action<bool> callback = null);
	}
}
