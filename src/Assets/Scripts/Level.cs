/*
 * Holds one level's data as flat nullable fields and looks up per-slot toy data by slot index or
 * by toy id. There are twelve slots (0–11). Each one carries a toy id, a min value, a model asset
 * URL and a mid icon URL, stored in separate fields rather than arrays, so every lookup method
 * spells out the same twelve cases. The properties only pass values through. getToyId,
 * getToyModelUrl and getToyIndex address slots directly, while getToyIconUrl first packs the
 * non-empty icon URLs together and so counts positions among filled icons. No call order is
 * required, since each method reads the current field values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    /// <summary>
    /// LEVEL_SILVER and LEVEL_GOLD are plain int values 0 and 1; nothing in this class compares
    /// type or any other field against them.
    /// </summary>
    public const int LEVEL_SILVER = 0;
    public const int LEVEL_GOLD = 1;
    /// <summary>
    /// TOY_BOSS equals 11, the highest slot index that getToyId, getToyModelUrl and getToyIndex
    /// handle; this class does not read it itself.
    /// </summary>
    public const int TOY_BOSS = 11;

    /// <summary>
    /// These values are nullable so an absent value stays distinct from 0; no method in this class
    /// reads them, they only pass through the properties.
    /// </summary>
    private Nullable<int> mType;
    private Nullable<int> mNum;
    private Nullable<int> mStatus;
    private String mName;

    /// <summary>
    /// Slot N pairs a nullable toy id mToyN with a nullable mMinN; a slot whose toy id is null is
    /// left out of getToyCount and skipped by the id lookups, while getToyId throws on it.
    /// </summary>
    private Nullable<int> mToy0;
    private Nullable<int> mMin0;

    private Nullable<int> mToy1;
    private Nullable<int> mMin1;

    private Nullable<int> mToy2;
    private Nullable<int> mMin2;

    private Nullable<int> mToy3;
    private Nullable<int> mMin3;

    private Nullable<int> mToy4;
    private Nullable<int> mMin4;

    private Nullable<int> mToy5;
    private Nullable<int> mMin5;

    private Nullable<int> mToy6;
    private Nullable<int> mMin6;

    private Nullable<int> mToy7;
    private Nullable<int> mMin7;

    private Nullable<int> mToy8;
    private Nullable<int> mMin8;

    private Nullable<int> mToy9;
    private Nullable<int> mMin9;

    private Nullable<int> mToy10;
    private Nullable<int> mMin10;

    private Nullable<int> mToy11;
    private Nullable<int> mMin11;

    /// <summary>
    /// mGood, mIconUrl and mConfig are only stored and returned; mConfig is kept as a raw string
    /// with no parsing here.
    /// </summary>
    private Nullable<int> mGood;
    private String mIconUrl;
    private String mConfig;

    /// <summary>
    /// Both dates are nullable longs kept exactly as set; no conversion or comparison of them
    /// happens in this class.
    /// </summary>
    private Nullable<long> mUpdateDate;
    private Nullable<long> mCreateDate;

    /// <summary>
    /// Per-slot model asset URLs, read by getToyModelUrl through the toyNAssertUrl properties;
    /// field N here belongs to the same slot as mToyN.
    /// </summary>
    private String mToy0AssetUrl;
    private String mToy1AssetUrl;
    private String mToy2AssetUrl;
    private String mToy3AssetUrl;
    private String mToy4AssetUrl;
    private String mToy5AssetUrl;
    private String mToy6AssetUrl;
    private String mToy7AssetUrl;
    private String mToy8AssetUrl;
    private String mToy9AssetUrl;
    private String mToy10AssetUrl;
    private String mToy11AssetUrl;

	/// <summary>
	/// Per-slot icon URLs read by getToyIconUrl and getToyIconById; getToyIconUrl drops a null or
	/// zero-length entry, which shifts every later icon down one position.
	/// </summary>
	private String mToy0MidIconUrl;
	private String mToy1MidIconUrl;
	private String mToy2MidIconUrl;
	private String mToy3MidIconUrl;
	private String mToy4MidIconUrl;
	private String mToy5MidIconUrl;
	private String mToy6MidIconUrl;
	private String mToy7MidIconUrl;
	private String mToy8MidIconUrl;
	private String mToy9MidIconUrl;
	private String mToy10MidIconUrl;
	private String mToy11MidIconUrl;

    
    /// <summary>
    /// Each property below is a plain pass-through to its field with no validation, so any value,
    /// including null, can be stored and is returned unchanged.
    /// </summary>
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

    public Nullable<int> num
    {
        get
        {
            return this.mNum;
        }
        set
        {
            this.mNum = value;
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

    public Nullable<int> toy0
    {
        get
        {
            return this.mToy0;
        }
        set
        {
            this.mToy0 = value;
        }
    }

    public Nullable<int> min0
    {
        get
        {
            return this.mMin0;
        }
        set
        {
            this.mMin0 = value;
        }
    }

    public Nullable<int> toy1
    {
        get
        {
            return this.mToy1;
        }
        set
        {
            this.mToy1 = value;
        }
    }

    public Nullable<int> min1
    {
        get
        {
            return this.mMin1;
        }
        set
        {
            this.mMin1 = value;
        }
    }

    public Nullable<int> toy2
    {
        get
        {
            return this.mToy2;
        }
        set
        {
            this.mToy2 = value;
        }
    }

    public Nullable<int> min2
    {
        get
        {
            return this.mMin2;
        }
        set
        {
            this.mMin2 = value;
        }
    }

    public Nullable<int> toy3
    {
        get
        {
            return this.mToy3;
        }
        set
        {
            this.mToy3 = value;
        }
    }

    public Nullable<int> min3
    {
        get
        {
            return this.mMin3;
        }
        set
        {
            this.mMin3 = value;
        }
    }

    public Nullable<int> toy4
    {
        get
        {
            return this.mToy4;
        }
        set
        {
            this.mToy4 = value;
        }
    }

    public Nullable<int> min4
    {
        get
        {
            return this.mMin4;
        }
        set
        {
            this.mMin4 = value;
        }
    }

    public Nullable<int> toy5
    {
        get
        {
            return this.mToy5;
        }
        set
        {
            this.mToy5 = value;
        }
    }

    public Nullable<int> min5
    {
        get
        {
            return this.mMin5;
        }
        set
        {
            this.mMin5 = value;
        }
    }

    public Nullable<int> toy6
    {
        get
        {
            return this.mToy6;
        }
        set
        {
            this.mToy6 = value;
        }
    }

    public Nullable<int> min6
    {
        get
        {
            return this.mMin6;
        }
        set
        {
            this.mMin6 = value;
        }
    }

    public Nullable<int> toy7
    {
        get
        {
            return this.mToy7;
        }
        set
        {
            this.mToy7 = value;
        }
    }

    public Nullable<int> min7
    {
        get
        {
            return this.mMin7;
        }
        set
        {
            this.mMin7 = value;
        }
    }

    public Nullable<int> toy8
    {
        get
        {
            return this.mToy8;
        }
        set
        {
            this.mToy8 = value;
        }
    }

    public Nullable<int> min8
    {
        get
        {
            return this.mMin8;
        }
        set
        {
            this.mMin8 = value;
        }
    }

    public Nullable<int> toy9
    {
        get
        {
            return this.mToy9;
        }
        set
        {
            this.mToy9 = value;
        }
    }

    public Nullable<int> min9
    {
        get
        {
            return this.mMin9;
        }
        set
        {
            this.mMin9 = value;
        }
    }

    public Nullable<int> toy10
    {
        get
        {
            return this.mToy10;
        }
        set
        {
            this.mToy10 = value;
        }
    }

    public Nullable<int> min10
    {
        get
        {
            return this.mMin10;
        }
        set
        {
            this.mMin10 = value;
        }
    }

    public Nullable<int> toy11
    {
        get
        {
            return this.mToy11;
        }
        set
        {
            this.mToy11 = value;
        }
    }

    public Nullable<int> min11
    {
        get
        {
            return this.mMin11;
        }
        set
        {
            this.mMin11 = value;
        }
    }

    public Nullable<int> good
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

    public String toy0AssertUrl
    {
        get
        {
            return this.mToy0AssetUrl;
        }
        set
        {
            this.mToy0AssetUrl = value;
        }
    }

    public String toy1AssertUrl
    {
        get
        {
            return this.mToy1AssetUrl;
        }
        set
        {
            this.mToy1AssetUrl = value;
        }
    }

    public String toy2AssertUrl
    {
        get
        {
            return this.mToy2AssetUrl;
        }
        set
        {
            this.mToy2AssetUrl = value;
        }
    }

    public String toy3AssertUrl
    {
        get
        {
            return this.mToy3AssetUrl;
        }
        set
        {
            this.mToy3AssetUrl = value;
        }
    }

    public String toy4AssertUrl
    {
        get
        {
            return this.mToy4AssetUrl;
        }
        set
        {
            this.mToy4AssetUrl = value;
        }
    }

    public String toy5AssertUrl
    {
        get
        {
            return this.mToy5AssetUrl;
        }
        set
        {
            this.mToy5AssetUrl = value;
        }
    }

    public String toy6AssertUrl
    {
        get
        {
            return this.mToy6AssetUrl;
        }
        set
        {
            this.mToy6AssetUrl = value;
        }
    }

    public String toy7AssertUrl
    {
        get
        {
            return this.mToy7AssetUrl;
        }
        set
        {
            this.mToy7AssetUrl = value;
        }
    }

    public String toy8AssertUrl
    {
        get
        {
            return this.mToy8AssetUrl;
        }
        set
        {
            this.mToy8AssetUrl = value;
        }
    }

    public String toy9AssertUrl
    {
        get
        {
            return this.mToy9AssetUrl;
        }
        set
        {
            this.mToy9AssetUrl = value;
        }
    }

    public String toy10AssertUrl
    {
        get
        {
            return this.mToy10AssetUrl;
        }
        set
        {
            this.mToy10AssetUrl = value;
        }
    }

    public String toy11AssertUrl
    {
        get
        {
            return this.mToy11AssetUrl;
        }
        set
        {
            this.mToy11AssetUrl = value;
        }
    }

	public String toy0MidIconUrl
	{
		get
		{
			return this.mToy0MidIconUrl;
		}
		set
		{
			this.mToy0MidIconUrl = value;
		}
	}

	public String toy1MidIconUrl
	{
		get
		{
			return this.mToy1MidIconUrl;
		}
		set
		{
			this.mToy1MidIconUrl = value;
		}
	}

	public String toy2MidIconUrl
	{
		get
		{
			return this.mToy2MidIconUrl;
		}
		set
		{
			this.mToy2MidIconUrl = value;
		}
	}

	public String toy3MidIconUrl
	{
		get
		{
			return this.mToy3MidIconUrl;
		}
		set
		{
			this.mToy3MidIconUrl = value;
		}
	}

	public String toy4MidIconUrl
	{
		get
		{
			return this.mToy4MidIconUrl;
		}
		set
		{
			this.mToy4MidIconUrl = value;
		}
	}

	public String toy5MidIconUrl
	{
		get
		{
			return this.mToy5MidIconUrl;
		}
		set
		{
			this.mToy5MidIconUrl = value;
		}
	}

	public String toy6MidIconUrl
	{
		get
		{
			return this.mToy6MidIconUrl;
		}
		set
		{
			this.mToy6MidIconUrl = value;
		}
	}

	public String toy7MidIconUrl
	{
		get
		{
			return this.mToy7MidIconUrl;
		}
		set
		{
			this.mToy7MidIconUrl = value;
		}
	}

	public String toy8MidIconUrl
	{
		get
		{
			return this.mToy8MidIconUrl;
		}
		set
		{
			this.mToy8MidIconUrl = value;
		}
	}

	public String toy9MidIconUrl
	{
		get
		{
			return this.mToy9MidIconUrl;
		}
		set
		{
			this.mToy9MidIconUrl = value;
		}
	}

	public String toy10MidIconUrl
	{
		get
		{
			return this.mToy10MidIconUrl;
		}
		set
		{
			this.mToy10MidIconUrl = value;
		}
	}

	public String toy11MidIconUrl
	{
		get
		{
			return this.mToy11MidIconUrl;
		}
		set
		{
			this.mToy11MidIconUrl = value;
		}
	}

    /// <summary>
    /// Returns the toy id in slot index 0–11 by reading Nullable.Value, so an unset slot throws
    /// InvalidOperationException instead of yielding a default; check the toyN property first. Any
    /// index outside 0–11 returns 0, which looks the same as a slot that really holds id 0.
    /// </summary>
    public int getToyId(int index)
    {
        switch (index)
        {
            case 0:
                return this.mToy0.Value;
            case 1:
                return this.mToy1.Value;
            case 2:
                return this.mToy2.Value;
            case 3:
                return this.mToy3.Value;
            case 4:
                return this.mToy4.Value;
            case 5:
                return this.mToy5.Value;
            case 6:
                return this.mToy6.Value;
            case 7:
                return this.mToy7.Value;
            case 8:
                return this.mToy8.Value;
            case 9:
                return this.mToy9.Value;
            case 10:
                return this.mToy10.Value;
            case 11:
                return this.mToy11.Value;
            default:
                return 0;                
        }
    }

	/// <summary>
	/// Collects only the non-null, non-empty mid icon URLs in slot order 0–11, then returns the one
	/// at position index, or null when index is past the end. Because empty slots are skipped,
	/// index counts filled icons, not slots: with icons only in slots 0, 2 and 5, index 1 yields
	/// slot 2's URL and index 3 yields null. index must not be negative, since a negative value
	/// passes the bound check and the List indexer throws ArgumentOutOfRangeException.
	/// </summary>
	public String getToyIconUrl(int index)
	{
		// A fresh list is built on every call, so the result always follows the current field
		// values; nothing is cached between calls.
		List<String> list = new List<String>();

		if (toy0MidIconUrl != null && toy0MidIconUrl.Length > 0)
		{
			list.Add(toy0MidIconUrl);
		}

		if (toy1MidIconUrl != null && toy1MidIconUrl.Length > 0)
		{
			list.Add(toy1MidIconUrl);
		}

		if (toy2MidIconUrl != null && toy2MidIconUrl.Length > 0)
		{
			list.Add(toy2MidIconUrl);
		}

		if (toy3MidIconUrl != null && toy3MidIconUrl.Length > 0)
		{
			list.Add(toy3MidIconUrl);
		}

		if (toy4MidIconUrl != null && toy4MidIconUrl.Length > 0)
		{
			list.Add(toy4MidIconUrl);
		}

		if (toy5MidIconUrl != null && toy5MidIconUrl.Length > 0)
		{
			list.Add(toy5MidIconUrl);
		}

		if (toy6MidIconUrl != null && toy6MidIconUrl.Length > 0)
		{
			list.Add(toy6MidIconUrl);
		}

		if (toy7MidIconUrl != null && toy7MidIconUrl.Length > 0)
		{
			list.Add(toy7MidIconUrl);
		}

		if (toy8MidIconUrl != null && toy8MidIconUrl.Length > 0)
		{
			list.Add(toy8MidIconUrl);
		}

		if (toy9MidIconUrl != null && toy9MidIconUrl.Length > 0)
		{
			list.Add(toy9MidIconUrl);
		}

		if (toy10MidIconUrl != null && toy10MidIconUrl.Length > 0)
		{
			list.Add(toy10MidIconUrl);
		}

		if (toy11MidIconUrl != null && toy11MidIconUrl.Length > 0)
		{
			list.Add(toy11MidIconUrl);
		}

		return index < list.Count ? list[index] : null;
	}

    /// <summary>
    /// Scans slots 0 to 11 in order and returns the mid icon URL of the first slot whose toy id
    /// equals id, skipping unset slots. If two slots hold the same id, the lower slot wins. A match
    /// returns whatever that slot's icon field holds, which can itself be null or empty. When no
    /// slot matches, the result is null.
    /// </summary>
    public String getToyIconById(int id)
    {    
		// Writes id, slot 0's icon URL and slot 0's toy id to the Unity console on every call,
		// before any slot is compared.
		Debug.Log("ToyIconId: " + id + " " + toy0MidIconUrl + " " + mToy0);          
        // Testing for null before reading .Value means an unset slot is skipped rather than
        // throwing InvalidOperationException.
        if (mToy0 != null && mToy0.Value == id)
        {
            return toy0MidIconUrl;
        }

		if (mToy1 != null && mToy1.Value == id)
		{
			return toy1MidIconUrl;
		}

		if (mToy2 != null && mToy2.Value == id)
		{
			return toy2MidIconUrl;
		}

		if (mToy3 != null && mToy3.Value == id)
		{
			return toy3MidIconUrl;
		}

		if (mToy4 != null && mToy4.Value == id)
		{
			return toy4MidIconUrl;
		}

		if (mToy5 != null && mToy5.Value == id)
		{
			return toy5MidIconUrl;
		}

		if (mToy6 != null && mToy6.Value == id)
		{
			return toy6MidIconUrl;
		}

		if (mToy7 != null && mToy7.Value == id)
		{
			return toy7MidIconUrl;
		}

		if (mToy8 != null && mToy8.Value == id)
		{
			return toy8MidIconUrl;
		}

		if (mToy9 != null && mToy9.Value == id)
		{
			return toy9MidIconUrl;
		}

		if (mToy10 != null && mToy10.Value == id)
		{
			return toy10MidIconUrl;
		}

		if (mToy11 != null && mToy11.Value == id)
		{
			return toy11MidIconUrl;
		}

        return null;
    }

	/// <summary>
	/// Maps slot index 0–11 straight to its toyNAssertUrl property with no packing, unlike
	/// getToyIconUrl, so index 3 always means slot 3 even if earlier slots are empty. An in-range
	/// slot returns its stored value, possibly null. An out-of-range index returns string.Empty, so
	/// a caller that only tests for null will not catch it.
	/// </summary>
	public String getToyModelUrl(int index)
	{
        switch (index)
        {
            case 0:
			    return this.toy0AssertUrl;
		    case 1:
			    return this.toy1AssertUrl;
		    case 2:
			    return this.toy2AssertUrl;
		    case 3:
			    return this.toy3AssertUrl;
		    case 4:
			    return this.toy4AssertUrl;
		    case 5:
			    return this.toy5AssertUrl;
		    case 6:
			    return this.toy6AssertUrl;
		    case 7:
			    return this.toy7AssertUrl;
		    case 8:
			    return this.toy8AssertUrl;
		    case 9:
			    return this.toy9AssertUrl;
		    case 10:
			    return this.toy10AssertUrl;
		    case 11:
			    return this.toy11AssertUrl;
            default:
                return string.Empty;
        }
		
	}

    /// <summary>
    /// Counts the slots whose toy id has a value, giving a result from 0 to 12. Gaps are not
    /// detected: with ids only in slots 0 and 4 the count is 2, so looping getToyId over 0 and 1
    /// would reach unset slot 1 and throw.
    /// </summary>
    public int getToyCount()
    {
        int num = 0;
        if (this.toy0.HasValue)
        {
            num++;
        }
        if (this.toy1.HasValue)
        {
            num++;
        }
        if (this.toy2.HasValue)
        {
            num++;
        }
        if (this.toy3.HasValue)
        {
            num++;
        }
        if (this.toy4.HasValue)
        {
            num++;
        }
        if (this.toy5.HasValue)
        {
            num++;
        }
        if (this.toy6.HasValue)
        {
            num++;
        }
        if (this.toy7.HasValue)
        {
            num++;
        }
        if (this.toy8.HasValue)
        {
            num++;
        }
        if (this.toy9.HasValue)
        {
            num++;
        }
        if (this.toy10.HasValue)
        {
            num++;
        }
        if (this.toy11.HasValue)
        {
            num++;
        }

        return num;
    }

    /// <summary>
    /// Returns the lowest slot index whose toy id equals id, or -1 when none match, skipping unset
    /// slots. For unique ids it reverses getToyId: if slot 7 holds id 42, getToyIndex(42) returns 7
    /// and getToyId(7) returns 42. When ids repeat, only the first matching slot is reported.
    /// </summary>
    public int getToyIndex(int id)
    {
        if (this.toy0.HasValue)
        {
            if (this.toy0.Value == id)
            {
                return 0;
            }
        }
        if (this.toy1.HasValue)
        {
            if (this.toy1.Value == id)
            {
                return 1;
            }
        }
        if (this.toy2.HasValue)
        {
            if (this.toy2.Value == id)
            {
                return 2;
            }
        }
        if (this.toy3.HasValue)
        {
            if (this.toy3.Value == id)
            {
                return 3;
            }
        }
        if (this.toy4.HasValue)
        {
            if (this.toy4.Value == id)
            {
                return 4;
            }
        }
        if (this.toy5.HasValue)
        {
            if (this.toy5.Value == id)
            {
                return 5;
            }
        }
        if (this.toy6.HasValue)
        {
            if (this.toy6.Value == id)
            {
                return 6;
            }
        }
        if (this.toy7.HasValue)
        {
            if (this.toy7.Value == id)
            {
                return 7;
            }
        }
        if (this.toy8.HasValue)
        {
            if (this.toy8.Value == id)
            {
                return 8;
            }
        }
        if (this.toy9.HasValue)
        {
            if (this.toy9.Value == id)
            {
                return 9;
            }
        }
        if (this.toy10.HasValue)
        {
            if (this.toy10.Value == id)
            {
                return 10;
            }
        }
        if (this.toy11.HasValue)
        {
            if (this.toy11.Value == id)
            {
                return 11;
            }
        }

        // -1 lies outside the 0–11 slot range, so callers can tell "no match" apart from a match
        // in slot 0.
        return -1;
    }
}
