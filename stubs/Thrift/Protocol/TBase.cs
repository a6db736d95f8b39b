// Stand-in for the Thrift 0.9 C# runtime: TBase, what every generated struct implements.
namespace Thrift.Protocol
{
	public interface TBase
	{
		void Read(TProtocol iprot);

		void Write(TProtocol oprot);
	}
}
