using System;

/// <summary>
/// pk/playCatcher 返回的结果：PK 服务器的地址
/// </summary>
public class PlayCatcherResult : Result
{
	public DataType data;

	public class DataType
	{
		public String ip;
		public long port;
	}
}
