// Stand-in for JsonFx.Json's JsonReader: Deserialize<T> fills public fields and settable properties, handing on to Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(value));
			reader.DateParseHandling = DateParseHandling.None;
			JToken token = JToken.ReadFrom(reader);
			// read from the token tree, whose reader turns numbers and strings into each other as JsonFx did
			return token.ToObject<T>(JsonSerializer.Create(JsonFxMembers.Settings));
		}
	}
}
