// Stand-in for LitJson's IJsonWrapper: the node type JsonMapper.cs's WrapperFactory makes (JsonData is one).
namespace LitJson
{
	public interface IJsonWrapper
	{
	}
}
