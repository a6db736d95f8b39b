// Stand-in for LitJson's JsonWriter: the writer JsonMapper.cs's exporter delegates take; nothing writes through it.
namespace LitJson
{
	public class JsonWriter
	{
	}
}
