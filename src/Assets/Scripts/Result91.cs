/// <summary>
/// Public int error and string result fields, with no logic.
/// </summary>
public class Result91
{
	public int error;
	public string result;
	
	public Result91()
	{
	}
}
