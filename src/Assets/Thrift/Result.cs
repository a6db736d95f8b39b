using System;

/// <summary>
/// 服务器返回结果 {"code":0,"msg":"..."}
/// </summary>
public class Result
{
	public int? code;
	public String msg;
}
