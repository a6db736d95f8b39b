/*
 * Holds one login reward entry (day, type, num and url). Each value sits in a capitalized private
 * field exposed through a lowercase property that passes it through unchanged.
 */
using System;

public class LoginAward
{
    private int Day;
    private int Type;
    private int Num;
	private String Url;
    public int day
    {
        get
        {
            return this.Day;
        }
        set
        {
            this.Day = value;
        }
    }

    public int type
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

    public int num
    {
        get
        {
            return this.Num;
        }
        set
        {
            this.Num = value;
        }
    }

	public String url
	{
		get
		{
			return this.Url;
		}
		set
		{
			this.Url = value;
		}
	}
}
