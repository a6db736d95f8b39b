/// <summary>
/// Public-field user record with binding, name, nickname, status, icon URL, level and toy; id
/// starts at -1.
/// </summary>
public class WarppedFindUser{
	public long id = -1;
	public int bindType;
    public string bindId;
    public string name;
    public string nickname;
    public int status;
    public string iconUrl;
    public int level;
    public int toy;
   
	public WarppedFindUser(){
	}
}
