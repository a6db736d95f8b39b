/*
 * Holds one message record: ids, type codes and creation time as nullable values, and title,
 * content, remark and extra as strings. Every field is reached through a lowercase property that
 * stores and returns it with no checks, so null means the value was never set.
 */
using System;

public class Message
{
    /// <summary>
    /// Reading .Value on an unset id, userId, otherId or createDate throws
    /// InvalidOperationException, so test HasValue or use GetValueOrDefault.
    /// </summary>
    private Nullable<long> Id;

    private Nullable<long> UserId;

    private Nullable<long> OtherId;

    /// <summary>
    /// type and msgType are separate codes, and setting one leaves the other unchanged.
    /// </summary>
    private Nullable<int> Type;

    private Nullable<int> MsgType;

    private String Title;

    private String Content;

    private String Remark;

    private Nullable<long> CreateDate;

    private String Extra;

    public Nullable<long> id
    {
        get
        {
            return this.Id;
        }

        set
        {
            this.Id = value;
        }
    }

    public Nullable<long> userId
    {
        get
        {
            return this.UserId;
        }

        set
        {
            this.UserId = value;
        }
    }

    public Nullable<long> otherId
    {
        get
        {
            return this.OtherId;
        }

        set
        {
            this.OtherId = value;
        }
    }

    public Nullable<int> type
    {
        get
        {
            return this.Type;
        }

        set
        {
            this.Type = value;
        }
    }

    public Nullable<int> msgType
    {
        get
        {
            return this.MsgType;
        }

        set
        {
            this.MsgType = value;
        }
    }

    public String title
    {
        get
        {
            return this.Title;
        }

        set
        {
            this.Title = value;
        }
    }

    public String content
    {
        get
        {
            return this.Content;
        }

        set
        {
            this.Content = value;
        }
    }

    public String remark
    {
        get
        {
            return this.Remark;
        }

        set
        {
            this.Remark = value;
        }
    }

    public Nullable<long> createDate
    {
        get
        {
            return this.CreateDate;
        }

        set
        {
            this.CreateDate = value;
        }
    }

    public String extra
    {
        get
        {
            return this.Extra;
        }

        set
        {
            this.Extra = value;
        }
    }
}
