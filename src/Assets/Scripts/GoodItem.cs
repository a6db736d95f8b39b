/*
 * Carries one item record. Its numeric fields are nullable, so a value missing from the source
 * stays null instead of becoming zero, and string fields hold names, descriptions, image links,
 * config and delivery details. Each private field is reached only through a lowercase property
 * that stores and returns it unchanged, with no validation. ToString builds a debug line from a
 * subset of the fields.
 */
using System;

public class GoodItem
{
    private String mOrderId;

    /// <summary>
    /// Reading id.Value while it is null throws InvalidOperationException, so check HasValue first.
    /// </summary>
    private Nullable<int> mId;

    private Nullable<int> mType;

    private Nullable<int> mSubType;

    private Nullable<int> mStatus;

    /// <summary>
    /// price, discount and good are doubles, so arithmetic on them carries binary floating-point
    /// rounding.
    /// </summary>
    private Nullable<double> mPrice;

    private Nullable<double> mDiscount;

    private Nullable<double> mGood;

    private String mName;

    private String mDesc;

    private String mIconUrl;

    private String mDescUrl;

    private Nullable<long> mUpdateDate;

    private Nullable<long> mCreateDate;

    private String mConfig;

	/// <summary>
	/// Stored apart from mApplyDateStr, and setting one does not update the other.
	/// </summary>
	private Nullable<long> mApplyDate;
	
	private String mApplyDateStr;
	
	private String mSend;
	
	private String mSendInfo;
	
	private Nullable<int> mShowOffStatus;
	
	private String mContent;
	
	private String mGoodName;
	
	private String mUserUrl;
	
	private Nullable<int> mVip;
	
	public string orderId
	{
		get
		{
            return this.mOrderId;
		}	
		set
		{
			this.mOrderId = value;
		}
	}
	
	public Nullable<int> id
	{
		get
		{
            return this.mId;
		}	
		set
		{
			this.mId = value;
		}
	}
	
	public Nullable<int> type
	{
		get
		{
            return this.mType;
		}	
		set
		{
			this.mType = value;
		}
	}

    public Nullable<int> subType
    {
        get
        {
            return this.mSubType;
        }
        set
        {
            this.mSubType = value;
        }
    }
	
	public Nullable<int> status
	{
		get
		{
            return this.mStatus;
		}	
		set
		{
			this.mStatus = value;
		}
	}
	
	public Nullable<double> price
	{
		get
		{
            return this.mPrice;
		}	
		set
		{
			this.mPrice = value;
		}
	}
	
	public Nullable<double> discount
	{
		get
		{
            return this.mDiscount;
		}	
		set
		{
			this.mDiscount = value;
		}
	}
	
	public Nullable<double> good
	{
		get
		{
            return this.mGood;
		}	
		set
		{
			this.mGood = value;
		}
	}
	
	public String name
	{
		get
		{
            return this.mName;
		}	
		set
		{
			this.mName = value;
		}
	}
	
	public String desc
	{
		get
		{
            return this.mDesc;
		}	
		set
		{
			this.mDesc = value;
		}
	}
	
	public String iconUrl
	{
		get
		{
            return this.mIconUrl;
		}	
		set
		{
			this.mIconUrl = value;
		}
	}
	
	public String descUrl
	{
		get
		{
            return this.mDescUrl;
		}	
		set
		{
			this.mDescUrl = value;
		}
	}
	
	public Nullable<long> updateDate
	{
		get
		{
            return this.mUpdateDate;
		}	
		set
		{
			this.mUpdateDate = value;
		}
	}
	
	public Nullable<long> createDate
	{
		get
		{
            return this.mCreateDate;
		}	
		set
		{
			this.mCreateDate = value;
		}
	}
	
	public String config
	{
		get
		{
            return this.mConfig;
		}	
		set
		{
			this.mConfig = value;
		}
	}
	
	public Nullable<long> applyDate
	{
		get
		{
            return this.mApplyDate;
		}	
		set
		{
			this.mApplyDate = value;
		}
	}
	
	public string applyDateStr
	{
		get
		{
            return this.mApplyDateStr;
		}	
		set
		{
			this.mApplyDateStr = value;
		}
	}

	public String send
	{
		get
		{
            return this.mSend;
		}	
		set
		{
			this.mSend = value;
		}
	}

	public String sendInfo
	{
		get
		{
            return this.mSendInfo;
		}	
		set
		{
			this.mSendInfo = value;
		}
	}

	public Nullable<int> showOffStatus
	{
		get
		{
            return this.mShowOffStatus;
		}	
		set
		{
			this.mShowOffStatus = value;
		}
	}

	public String content
	{
		get
		{
            return this.mContent;
		}	
		set
		{
			this.mContent = value;
		}
	}

	public String goodName
	{
		get
		{
            return this.mGoodName;
		}	
		set
		{
			this.mGoodName = value;
		}
	}

	public String userUrl
	{
		get
		{
            return this.mUserUrl;
		}	
		set
		{
			this.mUserUrl = value;
		}
	}

	public Nullable<int> vip
	{
		get
		{
            return this.mVip;
		}	
		set
		{
			this.mVip = value;
		}
	}

    /// <summary>
    /// Declared without override, so it hides object.ToString for calls made through object. Each
    /// label is joined straight onto the previous value with no separator, and a null field adds no
    /// text. For example, id 5 with type unset gives "id:5type:mSubType:...". orderId, config, the
    /// apply, send and showOff fields, content, goodName, userUrl and vip are left out.
    /// </summary>
    public String ToString()
    {
        return "id:" + this.mId + "type:" + this.mType + "mSubType:" + this.mSubType + "status:" + this.mStatus + "price:" + this.mPrice + "discount:" + this.mDiscount
            + "good:" + this.mGood + "name:" + this.mName + "desc:" + this.mDesc + "mDescUrl:" + this.mDescUrl + "iconUrl: " + this.mIconUrl + "updateDate:" + this.mUpdateDate + "createDate:" + this.mCreateDate;
    }
}
