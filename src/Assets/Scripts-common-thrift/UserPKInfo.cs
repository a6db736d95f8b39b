using static Constants;
using UnityEngine;

public class UserPKInfo{

	#region argument list
	
	private int? mId;//1:id,
	

	private int? mType;//2:type,
	

	private long? mUserId;//3:userId,
	

	private string mUserName;//4:userName,
	

	private string mFigureUrl;//5:figureUrl,
	

	private int? mWin;//6:win,
	

	private int? mLose;//7:lose,
	

	#endregion
	
	#region Method
	
	/// <summary>
	/// 1:id,
	/// </summary>
	public int? id 
	{
		get {
			return mId;
		}
		set {
			mId = value;
		}
	}

	/// <summary>
	/// 2:type,
	/// </summary>
	public int? type 
	{
		get {
			return mType;
		}
		set {
			mType = value;
		}
	}

	/// <summary>
	/// 3:userId,
	/// </summary>
	public long? userId 
	{
		get {
			return mUserId;
		}
		set {
			mUserId = value;
		}
	}

	/// <summary>
	/// 4:userName,
	/// </summary>
	public string userName
	{
		get {
			return mUserName;
		}
		set {
			mUserName = value;
		}
	}
	
	/// <summary>
	/// 5:figureUrl,
	/// </summary>
	public string figureUrl
	{
		get {
			return mFigureUrl;
		}
		set {
			mFigureUrl = value;
		}
	}

	/// <summary>
	/// 6:win,
	/// </summary>
	public int? win 
	{
		get {
			return mWin;
		}
		set {
			mWin = value;
		}
	}

	/// <summary>
	/// 7:lose,
	/// </summary>
	public int? lose 
	{
		get {
			return mLose;
		}
		
		set {
			mLose = value;
		}
	}

	#endregion
}
