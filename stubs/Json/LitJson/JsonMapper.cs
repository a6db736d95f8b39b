// Stand-in for LitJson's JsonMapper: ToObject(string) parses JSON into a JsonData tree (backed by Newtonsoft.Json).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			return JsonData.Wrap(JToken.ReadFrom(reader));
		}
	}
}
