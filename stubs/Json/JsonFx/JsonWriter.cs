// Stand-in for JsonFx.Json's JsonWriter: Serialize writes public fields and settable properties as compact JSON, handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxMembers.Settings);
		}
	}
}
