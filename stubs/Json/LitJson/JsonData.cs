// Stand-in for LitJson's JsonData: a node of a parsed JSON tree (backed by Newtonsoft's JToken).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public class JsonData : IJsonWrapper
	{
		private JToken token;

		private JsonData(JToken token)
		{
			this.token = token;
		}

		internal static JsonData Wrap(JToken token)
		{
			return token == null || token.Type == JTokenType.Null ? null : new JsonData(token);
		}

		public bool IsArray
		{
			get { return token.Type == JTokenType.Array; }
		}

		public int Count
		{
			get { return ((JContainer)token).Count; }
		}

		public JsonData this[int index]
		{
			get { return Wrap(token[index]); }
		}

		public string ToJson()
		{
			return token.ToString(Formatting.None);
		}

		/// <summary>
		/// Numbers convert to text here through JToken, where LitJson throws InvalidCastException
		/// unless the node holds a string.
		/// </summary>
		public static explicit operator string(JsonData data)
		{
			return (string)data.token;
		}

		public static explicit operator bool(JsonData data)
		{
			return (bool)data.token;
		}

		public static explicit operator int(JsonData data)
		{
			return (int)data.token;
		}

		public static explicit operator long(JsonData data)
		{
			return (long)data.token;
		}

		public static explicit operator double(JsonData data)
		{
			return (double)data.token;
		}
	}
}
