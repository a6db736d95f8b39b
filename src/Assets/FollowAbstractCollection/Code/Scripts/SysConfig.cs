using System;

/// <summary>
/// pk/getSysConfig 下发的PK服务器地址
/// </summary>
public class SysConfig
{
	public String ip;
	public int port;
}
