/*
 * Builds the JSON body of a server request. The method name is fixed by the subclass constructor,
 * and Ppid and Session are set afterwards. ToString puts these together with the parameters, which
 * serialize themselves through IJsonConvertible. BaseParams gives a parameter class a fresh JSON
 * object to fill by overriding FillJson.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;

namespace ValviNia.ServerCommunications.Messages
{
    /// <summary>
    /// A request to the game's server; ToString gives the body that is posted.
    /// </summary>
    public abstract class Message
    {
        private readonly string _method;

        public string Ppid { get; set; }
        public int Session { get; set; }
        public IJsonConvertible Parameters { get; private set; }

        protected Message(string method, IJsonConvertible @params)
        {
            _method = method;
            Parameters = @params;
        }

        public override string ToString()
        {
            // Parameters must not be null here, because its ToJson is called. Session goes out as
            // 0 if it was never assigned.
            return new JSON
            {
                {"method", _method},
                {"ppid", Ppid},
                {"session", Session},
                {"params", Parameters.ToJson()}
            }.Serialized;
        }

        public abstract class BaseParams : IJsonConvertible
        {
            public JSON ToJson()
            {
                var json = new JSON();
                FillJson(json);

                return json;
            }

            protected abstract void FillJson(JSON json);
        }
    }
}
