/*
 * Holds one user's profile and account values in private fields. Most of the fields are nullable,
 * so an unset value reads as null rather than 0. Each field is exposed through a property that
 * stores and returns the value unchanged, with no checks. A few display values (name, location,
 * sex, picture, age) are plain public fields with no backing property. ToString builds a
 * comma-joined summary of a subset of the fields.
 */
using System.Text;
using static Constants;
using UnityEngine;

public class User{

	#region argument list 

	/// <summary>
	/// The number:name comment on each field is a label only; no code in this class reads those
	/// numbers.
	/// </summary>
	private long? mId;//9:id,
	

	private long? mStatus;//10:status,
	

	private long? mTypeId;//8:typeId,
	

	private string mNickname;//6:nickname,
	

	private string mFigureUrl;//4:figureUrl,
	

	private string mFigureUrlMid;//44:figureUrlMid,
	

	private string mFigureUrlBig;//45:figureUrlBig,
	

	private int? mGender;//2:gender,
	

	private long? mUpdateDate;//14:updateDate,
	

	private long? mLastLoginDate;//24:lastLoginDate,
	

	private long? mRegisterDate;//33:registerDate,
	

	private long? mExtraStatus;//39:extraStatus,
	

	private string mFigure91Md5;//23:figure91Md5,
	

	private string mUin91;//19:uin91,
	

	private string mPhoneNum;//13:phoneNum,
	

	private string mPasswd;//12:passwd,
	

	/// <summary>
	/// Unlike most of the numeric fields here, level is a plain int, so an unset level reads 0, not
	/// null.
	/// </summary>
	private int mLevel;//36:level,
	
	/**
	 * 0:normal,1:vip1,2:vip2,3:vip3
	 */
	private int? mVip;//53:vip,
	

	private long? mVipExpire;//54:vipExpire,
	

	private long? mReserve1;//55:reserve1,
	

	private long? mReserve2;//56:reserve2,
	

	private long? mReserve3;//57:reserve3,
	

	/// <summary>
	/// These public fields are read and written directly rather than through properties, and
	/// ToString leaves them out.
	/// </summary>
	public string name;

	public string location;

	public Sex sex;

	public Texture2D picture;

	public int age;

	private string mArea;

	/** 用户PK是否被锁定 */
	private long mPKLockStatus;

	/// <summary>
	/// The constructor sets nothing: nullable fields and strings start as null, and level and
	/// pkLockStatus start at 0.
	/// </summary>
	public User() {
	}

	#endregion

	#region Method

	/// <summary>
	/// The getter and setter pass the value straight through, and a null is stored as is; the other
	/// nullable properties below work the same way.
	/// </summary>
	public long? id {
		get {
			return mId;
		}
		set {
			mId = value;
		}
	}


	public long? status {
		get {
			return mStatus;
		}
		set {
			mStatus = value;
		}
	}


	public long? typeId {
		get {
			return mTypeId;
		}
		set {
			mTypeId = value;
		}
	}


	public string nickname {
		get {
			return mNickname;
		}
		set {
			mNickname = value;
		}
	}


	public string figureUrl {
		get {
			return mFigureUrl;
		}
		set {
			mFigureUrl = value;
		}
	}


	public string figureUrlMid {
		get {
			return mFigureUrlMid;
		}
		set {
			mFigureUrlMid = value;
		}
	}


	public string figureUrlBig {
		get {
			return mFigureUrlBig;
		}
		set {
			mFigureUrlBig = value;
		}
	}


	public int? gender {
		get {
			return mGender;
		}
		set {
			mGender = value;
		}
	}


	public long? updateDate {
		get {
			return mUpdateDate;
		}
		set {
			mUpdateDate = value;
		}
	}


	public long? lastLoginDate {
		get {
			return mLastLoginDate;
		}
		set {
			mLastLoginDate = value;
		}
	}


	public long? registerDate {
		get {
			return mRegisterDate;
		}
		set {
			mRegisterDate = value;
		}
	}


	public long? extraStatus {
		get {
			return mExtraStatus;
		}
		set {
			mExtraStatus = value;
		}
	}


	public string figure91Md5 {
		get {
			return mFigure91Md5;
		}
		set {
			mFigure91Md5 = value;
		}
	}


	public string uin91 {
		get {
			return mUin91;
		}
		set {
			mUin91 = value;
		}
	}


	public string phoneNum {
		get {
			return mPhoneNum;
		}
		set {
			mPhoneNum = value;
		}
	}


	public string passwd {
		get {
			return mPasswd;
		}
		set {
			mPasswd = value;
		}
	}


	public int level {
		get {
			return mLevel;
		}
		set {
			mLevel = value;
		}
	}
	
	/// 
	///     * 0:normal,1:vip1,2:vip2,3:vip3
	/// 
	public int? vip {
		get {
			return mVip;
		}
		set {
			mVip = value;
		}
	}


	public long? vipExpire {
		get {
			return mVipExpire;
		}
		set {
			mVipExpire = value;
		}
	}


	public long? reserve1 {
		get {
			return mReserve1;
		}
		set {
			mReserve1 = value;
		}
	}


	public long? reserve2 {
		get {
			return mReserve2;
		}
		set {
			mReserve2 = value;
		}
	}


	public long? reserve3 {
		get {
			return mReserve3;
		}
		set {
			mReserve3 = value;
		}
	}


	public string area {
		get {
			return mArea;
		}
		set {
			mArea = value;
		}
	}

	public long pkLockStatus { get => mPKLockStatus; set => mPKLockStatus = value; }

	#endregion
	/// <summary>
	/// The text starts with object's default string, the type name, and then appends eleven fields
	/// with no separator before the first. The order differs from the field order: nickname sits
	/// between status and typeId. A null value appends nothing, so id 5 and status 1 with the rest
	/// unset give "User5,1" followed by nine commas.
	/// </summary>
	public override string ToString ()
	{
		StringBuilder sb = new StringBuilder (base.ToString ());
		sb.Append (mId).Append (",").Append (mStatus).Append (",").Append (mNickname).Append (",").Append (mTypeId).Append (",").Append (mFigureUrl).Append (",").Append (mFigureUrlMid).Append (",").Append (mFigureUrlBig).Append (",").Append (mGender).Append (",").Append (mUpdateDate).Append (",").Append (mLastLoginDate).Append (",").Append (mRegisterDate);

		return sb.ToString ();
	}
}
