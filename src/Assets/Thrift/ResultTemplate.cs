using System;

/// <summary>
/// 带数据的服务器返回结果 {"code":0,"msg":"...","data":...}
/// </summary>
public class ResultTemplate<T> : Result
{
	public T data;
}
