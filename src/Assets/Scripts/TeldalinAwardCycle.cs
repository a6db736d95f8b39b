/// <summary>
/// Plain data holder for one award cycle. It stores an id, a num string, type and status codes,
/// start and end times as longs, fifteen int award slots numbered 0 to 14, and fifteen URL strings
/// numbered the same way. Each private field is exposed through a public property that reads and
/// writes it with no check or conversion. Any value is accepted, including negatives, a start after
/// the end, or null strings.
/// </summary>
public class TeldalinAwardCycle
{
	private int              mId;
    /// <summary>
    /// num starts null and type and status start at 0. These match the defaults the language would
    /// give anyway, so an explicitly reset field looks the same as one never set.
    /// </summary>
    private string           mNum 	= null;
    private int              mType 	= 0;
	private int              mStatus = 0;
	/// <summary>
	/// Both times are plain longs with no unit fixed by this class and no check that start comes
	/// before end.
	/// </summary>
	private long	         mStartDate;
	private long             mEndDate;
	/// <summary>
	/// Fifteen plain int award slots, 0 to 14, so an unset slot reads as 0 rather than as missing.
	/// </summary>
	private int              mAward0;
	private int              mAward1;
	private int              mAward2;
	private int              mAward3;
	private int              mAward4;
	private int              mAward5;
	private int              mAward6;
	private int              mAward7;
	private int              mAward8;
	private int              mAward9;
	private int              mAward10;
	private int              mAward11;
	private int              mAward12;
	private int              mAward13;
	private int              mAward14;	
	/// <summary>
	/// Fifteen URL strings indexed 0 to 14. Nothing here ties awardToyUrl3 to award3; any pairing
	/// by index is kept by the code that fills the object.
	/// </summary>
	private string           mAwardToyUrl0;
    private string           mAwardToyUrl1;
    private string 			 mAwardToyUrl2;
    private string 			 mAwardToyUrl3;
    private string 			 mAwardToyUrl4;
    private string 			 mAwardToyUrl5;
    private string 			 mAwardToyUrl6;
    private string           mAwardToyUrl7;
    private string 			 mAwardToyUrl8;
    private string 			 mAwardToyUrl9;
    private string 			 mAwardToyUrl10;
    private string 			 mAwardToyUrl11;
    private string 			 mAwardToyUrl12;
    private string 			 mAwardToyUrl13;
    private string 			 mAwardToyUrl14;
	
	/// <summary>
	/// Empty constructor; fields keep their initializers or defaults until properties are set.
	/// </summary>
	public TeldalinAwardCycle()
	{
	}
	
	/// <summary>
	/// Every property below is a direct pass-through to its backing field, so setting award7
	/// changes only mAward7 and nothing else is recalculated.
	/// </summary>
	public int id { set { mId = value; } get { return mId; } }
    public string num { set { mNum = value; } get { return mNum; } }
    public int type { set { mType = value; } get { return mType; } }
    public int status { set { mStatus = value; } get { return mStatus; } }
    public long startDate { set { mStartDate = value; } get { return mStartDate; } } 
    public long endDate { set { mEndDate = value; } get { return mEndDate; } } 
    public int award0 { set { mAward0 = value; } get { return mAward0; } }
    public int award1 { set { mAward1 = value; } get { return mAward1; } }
    public int award2 { set { mAward2 = value; } get { return mAward2; } }
    public int award3 { set { mAward3 = value; } get { return mAward3; } }
    public int award4 { set { mAward4 = value; } get { return mAward4; } }
    public int award5 { set { mAward5 = value; } get { return mAward5; } }
    public int award6 { set { mAward6 = value; } get { return mAward6; } }
    public int award7 { set { mAward7 = value; } get { return mAward7; } }
    public int award8 { set { mAward8 = value; } get { return mAward8; } }
    public int award9 { set { mAward9 = value; } get { return mAward9; } }
    public int award10 { set { mAward10 = value; } get { return mAward10; } }
    public int award11 { set { mAward11 = value; } get { return mAward11; } }
    public int award12 { set { mAward12 = value; } get { return mAward12; } }
    public int award13 { set { mAward13 = value; } get { return mAward13; } }
    public int award14 { set { mAward14 = value; } get { return mAward14; } }
    public string awardToyUrl0 { set { mAwardToyUrl0 = value; } get { return mAwardToyUrl0; } } 
    public string awardToyUrl1 { set { mAwardToyUrl1 = value; } get { return mAwardToyUrl1; } } 
    public string awardToyUrl2 { set { mAwardToyUrl2 = value; } get { return mAwardToyUrl2; } } 
    public string awardToyUrl3 { set { mAwardToyUrl3 = value; } get { return mAwardToyUrl3; } } 
    public string awardToyUrl4 { set { mAwardToyUrl4 = value; } get { return mAwardToyUrl4; } } 
    public string awardToyUrl5 { set { mAwardToyUrl5 = value; } get { return mAwardToyUrl5; } } 
    public string awardToyUrl6 { set { mAwardToyUrl6 = value; } get { return mAwardToyUrl6; } } 
    public string awardToyUrl7 { set { mAwardToyUrl7 = value; } get { return mAwardToyUrl7; } } 
    public string awardToyUrl8 { set { mAwardToyUrl8 = value; } get { return mAwardToyUrl8; } } 
    public string awardToyUrl9 { set { mAwardToyUrl9 = value; } get { return mAwardToyUrl9; } } 
    public string awardToyUrl10 { set { mAwardToyUrl10 = value; } get { return mAwardToyUrl10; } } 
    public string awardToyUrl11 { set { mAwardToyUrl11 = value; } get { return mAwardToyUrl11; } } 
    public string awardToyUrl12 { set { mAwardToyUrl12 = value; } get { return mAwardToyUrl12; } } 
    public string awardToyUrl13 { set { mAwardToyUrl13 = value; } get { return mAwardToyUrl13; } } 
    public string awardToyUrl14 { set { mAwardToyUrl14 = value; } get { return mAwardToyUrl14; } } 
	
}
