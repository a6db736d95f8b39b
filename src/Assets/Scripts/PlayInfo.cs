/*
 * Holds one account's play record: nullable user id, status, level, fight and fightLimit values,
 * toy, and timestamps. Each value sits behind a lowercase pass-through property.
 */
using System;

public class PlayInfo
{
    /// <summary>
    /// Being const, its value 1 is copied into each expression that uses it at compile time.
    /// </summary>
    public const int FIGHT_UNLOCK = 1;

    /// <summary>
    /// This is Nullable&lt;int&gt;, narrower than the long ids in FightInfo, so storing a long id
    /// here needs an explicit cast that can overflow.
    /// </summary>
    private Nullable<int> UserId;

    private Nullable<int> Status;

    private Nullable<int> Level;

    private Nullable<int> Fight;

    /// <summary>
    /// Stored apart from fight, and nothing here keeps fight within this limit.
    /// </summary>
    private Nullable<int> FightLimit;

    private Nullable<int> Toy;

    private Nullable<long> UpdateDate;

    private Nullable<long> CreateDate;

    public Nullable<int> userId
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

    public Nullable<int> status
    {
        get
        {
            return this.Status;
        }
        set
        {
            this.Status = value;
        }
    }

    public Nullable<int> level
    {
        get
        {
            return this.Level;
        }
        set
        {
            this.Level = value;
        }
    }

    public Nullable<int> fight
    {
        get
        {
            return this.Fight;
        }
        set
        {
            this.Fight = value;
        }
    }

    public Nullable<int> fightLimit
    {
        get
        {
            return this.FightLimit;
        }
        set
        {
            this.FightLimit = value;
        }
    }

    public Nullable<int> toy
    {
        get
        {
            return this.Toy;
        }
        set
        {
            this.Toy = value;
        }
    }

    public Nullable<long> updateDate
    {
        get
        {
            return this.UpdateDate;
        }
        set
        {
            this.UpdateDate = value;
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
}
