/// <summary>
/// Data holder for one award entry. It stores ids and codes, the good's URL, name and description
/// text, a diamond exchange amount, a GoodItem reference, and four parallel sets of ten slots
/// numbered 0 to 9: Toy references, int toy values, and nullable int min and nowToy values. Every
/// property reads or writes its backing field directly, with no validation and no link between
/// slots of the same index. A static favorites string is shared by all instances.
/// </summary>
public class TeldalinAwardToy
{
	private int                        mId;
	private int                     mGood;
    private int                     mType;
    private int                     mStatus;
    /// <summary>
    /// Good URL, name, description and description URL start null until set, and nothing here
    /// checks them.
    /// </summary>
    private string                  mAwardGoodUrl;
    private string            		mAwardGoodName;
    private string            		mAwardGoodDesc;
    private string             		mAwardDescUrl;
	/// <summary>
	/// A long, so amounts larger than the int range fit; it reads 0 until set.
	/// </summary>
	private long					mAwardExchangeDiamond;
    /// <summary>
    /// Reads null until assigned; the getter returns whatever the setter last stored.
    /// </summary>
    private GoodItem             	mAwardGood;
    /// <summary>
    /// Ten Toy slots, 0 to 9, each null until set. Callers reading a slot must handle null.
    /// </summary>
    private Toy             		mAwardToy0;
    private Toy             		mAwardToy1;
    private Toy                     mAwardToy2;
    private Toy                     mAwardToy3;
    private Toy                     mAwardToy4;
    private Toy                     mAwardToy5;
    private Toy                     mAwardToy6;
    private Toy                     mAwardToy7;
    private Toy                     mAwardToy8;
    private Toy                     mAwardToy9;
    /// <summary>
    /// Ten plain int values that read 0 when unset. Setting toy3 does not change awardToy3, min3 or
    /// nowToy3.
    /// </summary>
    private int                      mToy0;
    private int                     mToy1;
    private int                     mToy2;
    private int                     mToy3;
    private int                     mToy4;
    private int                     mToy5;
    private int                     mToy6;
    private int                     mToy7;
    private int                     mToy8;
    private int                     mToy9;
	/// <summary>
	/// Nullable, so an unset min is null rather than 0. With C# lifted operators, nowToy2 = 3 and
	/// min2 = null give nowToy2 &gt;= min2 as false and nowToy2 - min2 as null. With min2 = 5, the
	/// comparison is still false and the difference is -2.
	/// </summary>
	private int?                     mMin0;
    private int?                     mMin1;
    private int?                     mMin2;
    private int?                     mMin3;
    private int?                     mMin4;
    private int?                     mMin5;
    private int?                     mMin6;
    private int?                     mMin7;
    private int?                     mMin8;
    private int?                     mMin9;
	/// <summary>
	/// Ten nullable values parallel to min0 to min9. Arithmetic with any null operand yields null,
	/// so use ?? or HasValue before summing or displaying them.
	/// </summary>
	private int?                     mNowToy0;
    private int?                     mNowToy1;
    private int?                     mNowToy2;
    private int?                     mNowToy3;
    private int?                     mNowToy4;
    private int?                     mNowToy5;
    private int?                     mNowToy6;
    private int?                     mNowToy7;
    private int?                     mNowToy8;
    private int?                     mNowToy9;
    /// <summary>
    /// Static and writable, so every instance sees the same value and a reassignment anywhere
    /// changes it for all readers.
    /// </summary>
    public static string favorites = "award_favorites";
	
	/// <summary>
	/// Empty constructor. Toy, GoodItem and nullable slots stay null and ints stay 0 until set.
	/// </summary>
	public TeldalinAwardToy()
	{
	}
	
	
	  /// <summary>
	  /// Each property from here on is a direct pass-through to its backing field. The setter
	  /// stores the given value and the getter returns the last value stored.
	  /// </summary>
	  public int id {
			set {
				this.mId = value;
			}
			get {
				return this.mId;
			}
		}
      public int good {
            set {
                this.mGood = value;
            }
            get {
                return this.mGood;
            }
        }
      public int type {
            set {
                this.mType = value;
            }
            get {
                return this.mType;
            }
        }
      public int status {
            set {
                this.mStatus = value;
            }
            get {
                return this.mStatus;
            }
        }
      public string awardGoodUrl {
            set {
                this.mAwardGoodUrl = value;
            }
            get {
                return this.mAwardGoodUrl;
            }
        }
      public string awardGoodName {
            set {
                this.mAwardGoodName = value;
            }
            get {
                return this.mAwardGoodName;
            }
        }
      public string awardGoodDesc {
            set {
                this.mAwardGoodDesc = value;
            }
            get {
                return this.mAwardGoodDesc;
            }
        }
      public string awardDescUrl {
            set {
                this.mAwardDescUrl = value;
            }
            get {
                return this.mAwardDescUrl;
            }
        }
      /// <summary>
      /// Exposed as long to match the backing field; assigning an int widens without loss.
      /// </summary>
      public long awardExchangeDiamond {
            set {
                this.mAwardExchangeDiamond = value;
            }
            get {
                return this.mAwardExchangeDiamond;
            }
        }
      /// <summary>
      /// Returns null if no GoodItem was ever assigned.
      /// </summary>
      public GoodItem awardGood {
            set {
                this.mAwardGood = value;
            }
            get {
                return this.mAwardGood;
            }
        }
      /// <summary>
      /// The first of the ten Toy slot properties, each null until its setter runs.
      /// </summary>
      public Toy awardToy0 {
            set {
                this.mAwardToy0 = value;
            }
            get {
                return this.mAwardToy0;
            }
        }
      public Toy awardToy1 {
            set {
                this.mAwardToy1 = value;
            }
            get {
                return this.mAwardToy1;
            }
        }
      public Toy awardToy2 {
            set {
                this.mAwardToy2 = value;
            }
            get {
                return this.mAwardToy2;
            }
        }
      public Toy awardToy3 {
            set {
                this.mAwardToy3 = value;
            }
            get {
                return this.mAwardToy3;
            }
        }
      public Toy awardToy4 {
            set {
                this.mAwardToy4 = value;
            }
            get {
                return this.mAwardToy4;
            }
        }
      public Toy awardToy5 {
            set {
                this.mAwardToy5 = value;
            }
            get {
                return this.mAwardToy5;
            }
        }
      public Toy awardToy6 {
            set {
                this.mAwardToy6 = value;
            }
            get {
                return this.mAwardToy6;
            }
        }
      public Toy awardToy7 {
            set {
                this.mAwardToy7 = value;
            }
            get {
                return this.mAwardToy7;
            }
        }
	  public Toy awardToy8 {
            set {
                this.mAwardToy8 = value;
            }
            get {
                return this.mAwardToy8;
            }
        }
		
      public Toy awardToy9 {
            set {
                this.mAwardToy9 = value;
            }
            get {
                return this.mAwardToy9;
            }
        }
      /// <summary>
      /// Reads 0 when unset, so an unset slot looks the same as a stored 0.
      /// </summary>
      public int toy0 {
            set {
                this.mToy0 = value;
            }
            get {
                return this.mToy0;
            }
        }
      public int toy1 {
            set {
                this.mToy1 = value;
            }
            get {
                return this.mToy1;
            }
        }
      public int toy2 {
            set {
                this.mToy2 = value;
            }
            get {
                return this.mToy2;
            }
        }
      public int toy3 {
            set {
                this.mToy3 = value;
            }
            get {
                return this.mToy3;
            }
        }
      public int toy4 {
            set { this.mToy4 = value; }
            get {
                return this.mToy4;
            }
        }

	  public int toy5 {
            set {
                this.mToy5 = value;
            }
            get {
                return this.mToy5;
            }
        }
      public int toy6 {
            set {
                this.mToy6 = value;
            }
            get {
                return this.mToy6;
            }
        }
      public int toy7 {
            set {
                this.mToy7 = value;
            }
            get {
                return this.mToy7;
            }
        }
      public int toy8 {
            set {
                this.mToy8 = value;
            }
            get {
                return this.mToy8;
            }
        }
      public int toy9 {
            set {
                this.mToy9 = value;
            }
            get {
                return this.mToy9;
            }
        }
	  /// <summary>
	  /// Stores and returns null as is, so setting min0 to null clears a value set earlier.
	  /// </summary>
	  public int? min0 {
            set {
                this.mMin0 = value;
            }
            get {
                return this.mMin0;
            }
        }
      public int? min1 {
            set {
                this.mMin1 = value;
            }
            get {
                return this.mMin1;
            }
        }
      public int? min2 {
            set {
                this.mMin2 = value;
            }
            get {
                return this.mMin2;
            }
        }
      public int? min3 {
            set {
                this.mMin3 = value;
            }
            get {
                return this.mMin3;
            }
        }
      public int? min4 {
            set {
                this.mMin4 = value;
            }
            get {
                return this.mMin4;
            }
        }
      public int? min5 {
            set {
                this.mMin5 = value;
            }
            get {
                return this.mMin5;
            }
        }
      public int? min6 {
            set {
                this.mMin6 = value;
            }
            get {
                return this.mMin6;
            }
        }
      public int? min7 {
            set {
                this.mMin7 = value;
            }
            get {
                return this.mMin7;
            }
        }
      public int? min8 {
            set {
                this.mMin8 = value;
            }
            get {
                return this.mMin8;
            }
        }
      public int? min9 {
            set {
                this.mMin9 = value;
            }
            get {
                return this.mMin9;
            }
        }
		
      /// <summary>
      /// Like min0, null passes through unchanged, and null means no value was given rather than 0.
      /// </summary>
      public int? nowToy0 {
            set {
                this.mNowToy0 = value;
            }
            get {
                return this.mNowToy0;
            }
        }
      public int? nowToy1 {
            set {
                this.mNowToy1 = value;
            }
            get {
                return this.mNowToy1;
            }
        }
      public int? nowToy2 {
            set {
                this.mNowToy2 = value;
            }
            get {
                return this.mNowToy2;
            }
        }
      public int? nowToy3 {
            set {
                this.mNowToy3 = value;
            }
            get {
                return this.mNowToy3;
            }
        }
      public int? nowToy4 {
            set {
                this.mNowToy4 = value;
            }
            get {
                return this.mNowToy4;
            }
        }
		
      public int? nowToy5 {
            set {
                this.mNowToy5 = value;
            }
            get {
                return this.mNowToy5;
            }
        }
      public int? nowToy6 {
            set {
                this.mNowToy6 = value;
            }
            get {
                return this.mNowToy6;
            }
        }
      public int? nowToy7 {
            set {
                this.mNowToy7 = value;
            }
            get {
                return this.mNowToy7;
            }
        }
      public int? nowToy8 {
            set {
                this.mNowToy8 = value;
            }
            get {
                return this.mNowToy8;
            }
        }
      /// <summary>
      /// The last of the nowToy slots. Nothing here checks the count of ten, so a caller working by
      /// index must map 0 to 9 onto these properties itself.
      /// </summary>
      public int? nowToy9 {
            set {
                this.mNowToy9 = value;
            }
            get {
                return this.mNowToy9;
            }
        }
		
}
