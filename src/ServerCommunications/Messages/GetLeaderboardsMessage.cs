/*
 * Defines a leaderboard request message whose parameters hold a single field, the leaderboard id,
 * written under the JSON key "type".
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class GetLeaderboardsMessage : Message
    {
        public GetLeaderboardsMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method,
            @params)
        {
        }

        public class Params : BaseParams
        {
            public string LeaderboardId;

            public Params() { }
            protected override void FillJson(JSON json)
            {
                // LeaderboardId is not set by the constructor, so callers must assign it first;
                // otherwise it is null here.
                json["type"] = LeaderboardId;
            }
        }
    }
}
