using System.Collections;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviNia.Model.Legacy.JSON
{
	/// <summary>
	/// A JSON object node. Reading a missing or null key gives a default: null, 0, false, an empty
	/// node or an empty array, so a reply without "success" reads as a failure.
	/// </summary>
	public class JSON : IEnumerable
	{
		private readonly JObject _data;

		public JSON() : this(new JObject())
		{
		}

		/// <summary>
		/// Strings are kept as written, even when they look like dates.
		/// </summary>
		public JSON(string text) : this(JObject.Load(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None }))
		{
		}

		private JSON(JObject data)
		{
			_data = data;
		}

		/// <summary>
		/// Takes numbers, strings, bools, nodes and arrays of nodes. A node stored here is shared,
		/// not copied, until it is stored a second time.
		/// </summary>
		public object this[string key]
		{
			set { _data[key] = ToToken(value); }
		}

		public string Serialized => _data.ToString(Formatting.None);

		/// <summary>
		/// Lets a node be written as a collection initializer: { {"id", Id}, ... }.
		/// </summary>
		public void Add(string key, object value)
		{
			this[key] = value;
		}

		/// <summary>
		/// A number or bool gives its text; a node or array gives its JSON.
		/// </summary>
		public string ToString(string key)
		{
			var token = Get(key);
			if (token == null)
			{
				return null;
			}
			return token is JValue ? (string) token : token.ToString(Formatting.None);
		}

		public int ToInt(string key)
		{
			var token = Get(key);
			return token == null ? 0 : (int) token;
		}

		public bool ToBoolean(string key)
		{
			var token = Get(key);
			return token != null && (bool) token;
		}

		public JSON ToJSON(string key)
		{
			var token = Get(key) as JObject;
			return token == null ? new JSON() : new JSON(token);
		}

		public T[] ToArray<T>(string key)
		{
			var token = Get(key) as JArray;
			if (token == null)
			{
				return new T[0];
			}
			return token.Select(item => typeof(T) == typeof(JSON) ? (T) (object) new JSON((JObject) item) : item.ToObject<T>()).ToArray();
		}

		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable) _data).GetEnumerator();
		}

		private JToken Get(string key)
		{
			var token = _data[key];
			return token == null || token.Type == JTokenType.Null ? null : token;
		}

		private static JToken ToToken(object value)
		{
			switch (value)
			{
				case null:
					return JValue.CreateNull();
				case JSON json:
					return json._data;
				case JSON[] array:
					return new JArray(array.Select(json => json._data));
				default:
					return JToken.FromObject(value);
			}
		}
	}
}
