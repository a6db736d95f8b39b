/// <summary>
/// msg/getUserNewSysMessage 返回的结果
/// </summary>
public class GetMessageResult : Result
{
	public Message data;

	public bool isOK
	{
		get { return code == 0; }
	}
}
