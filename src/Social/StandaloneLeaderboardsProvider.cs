/*
 * Keeps leaderboards on the game's own server through Remote messages. Post sends a
 * SetLeaderboardsMessage with the board id and points and passes only the success flag to its
 * callback. GetRows sends a GetLeaderboardsMessage and turns the data array of the reply into
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Model.Legacy.JSON;
using ValviNia.ServerCommunications;
using ValviNia.ServerCommunications.Messages;
using Redist.Core;

namespace ValviNia.Social
{
    public class StandaloneLeaderboardsProvider : ILeaderboardsProvider
    {
        public event Action<string> BecameLeader;

        public void Post(LeaderboardsType id, int score, Action<bool> callback = null)
        {
            var message = Remote.CreateMessage<SetLeaderboardsMessage>();

            // The lambda fills the board id and points only when As yields a Params object.
            message.Parameters.As<SetLeaderboardsMessage.Params>().IfNotNull(p =>
            {
                p.LeaderboardId = Convert(id);
                p.Points = score;
            });

            Remote.Send(message, (success, result) =>
            {
                callback.InvokeNotNull(success);
            });
        }

        /// <summary>
        /// id is sent exactly as given, so callers pass a board id string such as one returned by
        /// Convert.
        /// </summary>
        public void GetRows(string id, Action<IEnumerable<LeaderboardInfo>> callback = null)
        {
            var message = Remote.CreateMessage<GetLeaderboardsMessage>();

            message.Parameters.As<GetLeaderboardsMessage.Params>().IfNotNull(p =>
            {
                p.LeaderboardId = id;
            });

            Remote.Send(message, (success, result) =>
            {
                OnServerResponse(success, result, callback);
            });
        }

        public string Convert(LeaderboardsType type)
        {
            return _ids[type];
        }

        /// <summary>
        /// On a failed request, the server text is logged as an error and the callback receives
        /// null instead of rows.
        /// </summary>
        private void OnServerResponse(bool success, string result, Action<IEnumerable<LeaderboardInfo>> callback)
        {
            if (!success)
            {
                UnityEngine.Debug.LogError(result);

                callback.InvokeNotNull(null);

                return;
            }

            // Each element of data maps ppid, points, place and name to a row. The Select is not
            // materialised, so the rows are built as the caller enumerates them.
            callback.InvokeNotNull(new JSON(result).ToArray<JSON>("data").Select(json => new LeaderboardInfo
            {
                ID = json.ToString("ppid"),
                Points = json.ToInt("points"),
                Rank = json.ToInt("place"),
                Name = json.ToString("name")
            }));
        }

        /// <summary>
        /// Board id for each LeaderboardsType; a type missing from this table makes Convert throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<LeaderboardsType, string> _ids = new Dictionary<LeaderboardsType, string>
        {
            {LeaderboardsType.Classic, "leaderboard_best_game_score"},
            {LeaderboardsType.Global, "leaderboard_best_total_score"},
            {LeaderboardsType.Time, "leaderboard_best_time"}
        };
    }
}
