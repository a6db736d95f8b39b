/// <summary>
/// Holds a user's account record as nullable longs, each behind a get/set property that stores
/// whatever it is given: user id, a 1/0 availability status, two balances, a version and the
/// last-update and creation times. Four more fields describe silver return: the last return time, a
/// countdown interval, the amount per return and the maximum. setConstantValue copies only these
/// four from another Account into this one and leaves every other field as it was.
/// </summary>
public class Account
{
    long? mUserId = null; 
    /// <summary>
    /// 用户ID
    /// </summary>
    public long? userId 
	{
		get{
			return mUserId;
		}
		set{
			mUserId = value;
		}
	}
        
    long? mStatus = null;
    /// <summary>
    /// 可用状态：1可用，0不可用
    /// </summary>
    public long? status 
	{
		get{
			return mStatus;
		}
		set{
			mStatus = value;
		}
	}
        
    long? mBalance0 = null;
    /// <summary>
    /// 金帛余额
    /// </summary>
    public long? balance0 
	{
		get{
			return mBalance0;
		}
		set{
			mBalance0 = value;
		}
	}
  
  
    long? mBalance1 = null;
    /// <summary>
    /// 银币余额
    /// </summary>
    public long? balance1 
	{
		get{
			return mBalance1;
		}
		set{
			mBalance1 = value;
		}
	}

    long? mReturnSilverDate = null;
    /// <summary>
    /// 上次银币回归时间
    /// </summary>
    public long? returnSilverDate
    {
        get
        {
            return mReturnSilverDate;
        }
        set
        {
            mReturnSilverDate = value;
        }
    }

    //如果开启了每分钟银币回归，那么会有银币回归时间倒数间隔
    long? mReturnSilverTimeInterval = AddSilverTimecounter.AddSilverTimecounterInterval;
    /// <summary>
    /// Unlike the other nullable fields, which start null, the interval starts from
    /// AddSilverTimecounter.AddSilverTimecounterInterval when the object is built; setConstantValue
    /// later overwrites it with the source's value, even if that value is null.
    /// </summary>
    public long? returnSilverTimeInterval
    {
        get
        {
            return mReturnSilverTimeInterval;
        }
        set
        {
            mReturnSilverTimeInterval = value;
        }
    }
    //每次银币回归数量
    long mSilverReturnNum;
    /// <summary>
    /// silverReturnNum and maxReturnNum are plain longs, so they read 0 until set rather than null.
    /// </summary>
    public long silverReturnNum
    {
        get
        {
            return mSilverReturnNum;
        }
        set
        {
            mSilverReturnNum = value;
        }
    }
    //最大回归银数量
    long mMaxReturnNum;
    public long maxReturnNum
    {
        get
        {
            return mMaxReturnNum;
        }
        set
        {
            mMaxReturnNum = value;
        }
    }

    long? mVersion = null;
    /// <summary>
    /// 版本号
    /// </summary>
    public long? version 
	{
		get{
			return mVersion;
		}
		set{
			mVersion = value;
		}
	}

    long? mUpdateDate = null;
    /// <summary>
    /// 最后一次修改时间
    /// </summary>
    public long? updateDate 
	{
		get{
			return mUpdateDate;
		}
		set{
			mUpdateDate = value;
		}
	}
  
    long? mCreateDate = null;
    /// <summary>
    /// 创建时间
    /// </summary>
    public long? createDate 
	{
		get{
			return mCreateDate;
		}
		set{
			mCreateDate = value;
		}
	}

    /// <summary>
    /// 设置不会被服务器修改的本地常量
    /// </summary>
    /// <param name="account"></param>
    public void setConstantValue(Account account)
    {
        // A null source returns at once and leaves all fields of this account unchanged.
        if (account == null)
        {
            return;
        }

        // Only the four silver-return fields are copied. The user id, status, balances, version
        // and dates keep their current values.
        mReturnSilverDate = account.returnSilverDate;
        // Reads the source's private field directly, which returns the same value as its
        // returnSilverTimeInterval property.
        mReturnSilverTimeInterval = account.mReturnSilverTimeInterval;
        mSilverReturnNum = account.silverReturnNum;
        mMaxReturnNum = account.maxReturnNum;
    }
}
