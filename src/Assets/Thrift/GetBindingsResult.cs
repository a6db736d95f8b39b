/*
 * A result whose data is a list of bindings, each with a type and a name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// user/getBindingInfo2 返回的结果
/// </summary>
public class GetBindingsResult : Result
{
	public List<BindingInfo> data;

	public class BindingInfo
	{
		public int type;
		public String name;
	}
}
