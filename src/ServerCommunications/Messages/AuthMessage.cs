/*
 * Defines a request message whose parameters carry the player's full name, first name and last
 * name, read from the social platform profile.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using ValviNia.Social;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class AuthMessage : Message
    {
        /// <summary>
        /// The method name comes from the Zenject binding with Id "Method".
        /// </summary>
        public AuthMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method, @params)
        {
        }

        public class Params : BaseParams
        {
            public Params() { }

            protected override void FillJson(JSON json)
            {
                // The profile is read when FillJson runs, not when Params is constructed, so later
                // profile changes are picked up.
                json["name"] = SocialPlatform.Profile.Name;
                json["first_name"] = SocialPlatform.Profile.FirstName;
                json["last_name"] = SocialPlatform.Profile.LastName;
            }
        }
    }
}
