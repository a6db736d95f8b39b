// Stand-in for the Thrift 0.9 C# runtime: THashSet, the set type of Thrift.Collections that generated code imports.
using System.Collections.Generic;

namespace Thrift.Collections
{
	public class THashSet<T> : HashSet<T>
	{
	}
}
