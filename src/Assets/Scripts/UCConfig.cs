/// <summary>
/// UC(九游)SDK的游戏配置，initSDK、getUCID、pay时使用
/// </summary>
public class UCConfig
{
	/// <summary>
	/// These statics are public and not readonly, so any code can change them before the SDK calls
	/// read them.
	/// </summary>
	public static int cpid = 1;
	public static int gameid = 1;
	public static int serverid = 1;
	public static string servername = "疯狂娃娃机";
	public static int channelid = 2;
	public static string apikey = "clawgame";
	//显示充值记录
	public static bool enablePayHistory = true;
	//显示注销账号
	public static bool enableLogout = true;
}
