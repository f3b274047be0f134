/*
 * Defines a packs request message whose Params write no fields, so FillJson leaves the JSON
 * exactly as it receives it.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class GetPacksMessage : Message
    {
        public GetPacksMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method, @params)
        {
        }

        public class Params : BaseParams
        {
            public Params()
            { }

            protected override void FillJson(JSON json)
            {
            }
        }
    }
}
