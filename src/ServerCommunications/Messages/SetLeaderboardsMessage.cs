/*
 * Defines a message that sends a leaderboard id under "type" and a points value under "points".
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class SetLeaderboardsMessage : Message
    {
        public SetLeaderboardsMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method,
            @params)
        {
        }

        public class Params : BaseParams
        {
            public string LeaderboardId;
            /// <summary>
            /// Points defaults to 0 if never assigned, so an unset score is sent as zero rather
            /// than left out.
            /// </summary>
            public int Points;

            public Params()
            { }

            protected override void FillJson(JSON json)
            {
                json["type"] = LeaderboardId;
                json["points"] = Points;
            }
        }
    }
}
