// Stand-in for UnityEngine.SocialPlatforms (Unity's social API interfaces): the members the game reads
// from leaderboard scores and user profiles, and the platform that UnityEngine.Social routes to.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ISocialPlatform
	{
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
