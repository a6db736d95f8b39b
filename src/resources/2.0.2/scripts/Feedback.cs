/*
 * Holds one feedback record: an id, a userId and an otherId, an Int32 type and status, content,
 * reply and remark strings, and update and creation times stored as longs. Each value sits in a
 * private field behind a get/set property that stores whatever it is given. The numeric fields are
 * non-nullable, so they read 0 until set, while the three strings read null.
 */
using System;

public class Feedback
{
    /// <summary>
    /// Here new Int64() just yields 0, the same default the field would have without an
    /// initializer.
    /// </summary>
    long mId = new Int64();
    public long id
    {
        get
        {
            return mId;
        }
        set
        {
            mId = value;
        }
    }

    long mUserId = new Int64();
    public long userId
    {
        get
        {
            return mUserId;
        }
        set
        {
            mUserId = value;
        }
    }

    long mOtherId = new Int64();
    public long otherId
    {
        get
        {
            return mOtherId;
        }
        set
        {
            mOtherId = value;
        }
    }

    Int32 mType = new Int32();

    public Int32 type
    {
        get
        {
            return mType;
        }
        set
        {
            mType = value;
        }
    }

    Int32 mStatus = new Int32();
    public Int32 status
    {
        get
        {
            return mStatus;
        }
        set
        {
            mStatus = value;
        }
    }


    string mContent = null;
    public string content
    {
        get
        {
            return mContent;
        }
        set
        {
            mContent = value;
        }
    }

    string mReply = null;
    public string reply
    {
        get
        {
            return mReply;
        }
        set
        {
            mReply = value;
        }
    }

    string mRemark = null;
    public string remark
    {
        get
        {
            return mRemark;
        }
        set
        {
            mRemark = value;
        }
    }

    /// <summary>
    /// Unlike Account's nullable dates, these dates are plain longs, so an unset date reads 0 and
    /// cannot be told apart from a stored 0.
    /// </summary>
    long mUpdateDate = new Int64();
    public long updateDate
    {
        get
        {
            return mUpdateDate;
        }
        set
        {
            mUpdateDate = value;
        }
    }

    long mCreateDate = new Int64();
    public long createDate
    {
        get
        {
            return mCreateDate;
        }
        set
        {
            mCreateDate = value;
        }
    }
}
