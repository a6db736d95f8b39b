/// <summary>
/// user/getInfo 返回的结果
/// </summary>
public class UserInfoResult : Result
{
	public User data;
}
