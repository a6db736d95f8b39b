/// <summary>
/// Stores userId, name, addr, detail, updateDate and createDate in private fields, each exposed
/// through a property that returns and stores the value unchanged. None of the fields is nullable:
/// the numbers read 0 until set, and the strings read null until set.
/// </summary>
public class UserDetail{

	#region argument list

	private long UserId;//i64 userId
	

	private string Name;//str name
	

	private string Addr;//str addr
	

	private string Detail;//str detail
	

	private long UpdateDate;//i64 updateDate
	

	private long CreateDate;//i64 createDate
	

	#endregion

	#region Method

	public long userId {
		get {
			return UserId;
		}
		set {
			UserId = value;
		}
	}


	public string name {
		get {
			return Name;
		}
		set {
			Name = value;
		}
	}


	public string addr {
		get {
			return Addr;
		}
		set {
			Addr = value;
		}
	}


	public string detail {
		get {
			return Detail;
		}
		set {
			Detail = value;
		}
	}


	public long updateDate {
		get {
			return UpdateDate;
		}
		set {
			UpdateDate = value;
		}
	}


	public long createDate {
		get {
			return CreateDate;
		}
		set {
			CreateDate = value;
		}
	}
	#endregion
}
