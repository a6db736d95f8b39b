/// <summary>
/// Plain data fields; static isGet is shared by all instances and starts true.
/// </summary>
public class UserLoginStatistics {
	public int continueTimes;
	
	public bool isContinue;
	
	public long lastLoginTime;
	
	public long reserve0;

	public static bool isGet = true;
}
