/*
 * Defines a progress-load request message whose Params add no fields; the method name comes from
 * the injected "Method" binding.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;
using Zenject;

namespace ValviNia.ServerCommunications.Messages
{
    public class LoadProgressMessage : Message
    {
        public LoadProgressMessage([Inject(Id = "Method")] string method, IJsonConvertible @params) : base(method, @params)
        {
        }

        public class Params : BaseParams
        {
            public Params() { }
            protected override void FillJson(JSON json)
            {
            }
        }
    }
}
