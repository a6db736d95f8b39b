// Stand-in for the Thrift 0.9 C# runtime: TException, the base of the runtime's exceptions.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException(string message) : base(message)
		{
		}
	}
}
