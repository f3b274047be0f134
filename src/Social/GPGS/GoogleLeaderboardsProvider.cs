/*
 * Reads and writes weekly public leaderboards through Google Play Games. GetRows loads the top
 * eight scores and hands them to OnLoadScores. If the signed-in player is not among them,
 * OnLoadScores also fetches three scores around the player and appends them to the first five.
 * Either way it loads user profiles so each row gets a display name before the stored callback
 * receives the list. Post reports a score through Unity's Social API and, on success, checks
 * whether the player now holds the top weekly spot, raising BecameLeader with the board id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using Redist.Core;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace ValviNia.Social.GPGS
{
    public class GoogleLeaderboardsProvider : ILeaderboardsProvider
    {
        /// <summary>
        /// Holds the callback of the latest GetRows call until the asynchronous load reaches
        /// OnLoadScores, so a second GetRows before then replaces it.
        /// </summary>
        private Action<IEnumerable<LeaderboardInfo>> _callback;

        public event Action<string> BecameLeader;

        public void GetRows(string id, Action<IEnumerable<LeaderboardInfo>> callback = null)
        {
            _callback = callback;

            // The board id is passed as given, not converted from LeaderboardsType, and only the
            // top eight weekly public scores are requested.
            global::GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(id,
                                                                          LeaderboardStart.TopScores,
                                                                          8,
                                                                          LeaderboardCollection.Public,
                                                                          LeaderboardTimeSpan.Weekly,
                                                                          OnLoadScores);
        }

        public void Post(LeaderboardsType id, int score, Action<bool> callback = null)
        {
            UnityEngine.Social.ReportScore(score, Convert(id), success =>
            {
                // The caller learns the outcome before the leader check runs, and a failed report
                // stops here without loading any scores.
                callback.InvokeNotNull(success);

                if (!success)
                    return;

                // Only the first entry of this load is used, to see whether the reporting player
                // now ranks first this week.
                GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(Convert(id), LeaderboardStart.TopScores, 2, LeaderboardCollection.Public, LeaderboardTimeSpan.Weekly, data =>
                {
                    var topScore = data.Scores.FirstOrDefault();

                    if (topScore == null)
                        return;

                    if (topScore.userID != GooglePlayGames.PlayGamesPlatform.Instance.GetUserId())
                        return;

                    // Subscribers receive the converted board id string, not the enum value.
                    if (BecameLeader != null)
                        BecameLeader.Invoke(Convert(id));
                });
            });
        }

        /// <summary>
        /// Any value other than the three listed types throws ArgumentOutOfRangeException.
        /// </summary>
        public string Convert(LeaderboardsType type)
        {
            switch (type)
            {
                case LeaderboardsType.Global:
                    return "YOUR_TOTAL_SCORE_LEADERBOARD_ID";
                case LeaderboardsType.Classic:
                    return "YOUR_GAME_SCORE_LEADERBOARD_ID";
                case LeaderboardsType.Time:
                    return "YOUR_TIME_LEADERBOARD_ID";
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        private void OnLoadScores(LeaderboardScoreData score)
        {
            // The id comes from SocialPlatform's stored profile, while Post compares against the
            // id Play Games reports directly.
            if (score.Scores.Any(s => s.userID == SocialPlatform.Profile.Id))
            {
                // Each row's Name comes from the profile whose id matches the score's user id, and
                // Points converts the score value with ToInt.
                GooglePlayGames.PlayGamesPlatform.Instance.LoadUsers(score.Scores.Select(s => s.userID).ToArray(), profiles =>
                {
                    _callback.InvokeNotNull(score.Scores.Select(s => new LeaderboardInfo
                    {
                        ID = s.userID,
                        Name = profiles.FirstOrDefault(p => p.id == s.userID).With(p => p.userName),
                        Points = s.value.ToInt(),
                        Rank = s.rank
                    }).ToList());
                });
            }
            else
            {
                GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(score.Id, LeaderboardStart.PlayerCentered, 3, LeaderboardCollection.Public, LeaderboardTimeSpan.Weekly, data =>
                {
                    // The top five are kept and up to three player-centered rows follow, for
                    // example ranks 1 to 5 and then 41 to 43, so ranks 6 to 8 of the first load
                    // are dropped.
                    var newScores = score.Scores.Take(5).Concat(data.Scores).ToList();

                    GooglePlayGames.PlayGamesPlatform.Instance.LoadUsers(newScores.Select(s => s.userID).ToArray(), profiles =>
                    {
                        _callback.InvokeNotNull(newScores.Select(s => new LeaderboardInfo
                        {
                            ID = s.userID,
                            Name = profiles.FirstOrDefault(p => p.id == s.userID).With(p => p.userName),
                            Points = s.value.ToInt(),
                            Rank = s.rank
                        }).ToList());
                    });
                });
            }
        }
    }
}
