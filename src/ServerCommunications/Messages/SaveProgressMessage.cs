/*
 * Defines a progress-save request message whose only parameter, "data", holds
 * Root.CryptedSerialized.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class SaveProgressMessage : Message
    {
        public SaveProgressMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method, @params)
        {
        }

        public class Params : BaseParams
        {
            public Params()
            { }

            protected override void FillJson(JSON json)
            {
                // Root is read when FillJson runs, so the sent data reflects the model state at
                // that moment, not at construction.
                json["data"] = Root.CryptedSerialized;
            }
        }
    }
}
