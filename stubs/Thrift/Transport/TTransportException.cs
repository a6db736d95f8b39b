// Stand-in for the Thrift 0.9 C# runtime: TTransportException, thrown when a transport runs out of bytes.
using Thrift;

namespace Thrift.Transport
{
	public class TTransportException : TException
	{
		public TTransportException(string message) : base(message)
		{
		}
	}
}
