/*
 * UserLevel holds one user's progress record for one level: ids, status and lock flags, twelve
 * per-slot counts (cnt0 to cnt11), twelve per-slot totals (tot0 to tot11) and two timestamps.
 * Every field is nullable, so null means never set. Plain properties read and write the fields
 * directly, and the helper methods read the slots by index. canUnlock checks totals against a
 * Level's minimums. canGetReward checks counts against a Level fetched from LevelManager, gated by
 * the current user's level from UserManager. addToyCount changes one count, getToyCount and
 * shouldShowTheLevel summarise the slots, and Equals matches records by identity fields.
 */
using System;
using static Constants;
using UnityEngine;

public class UserLevel{

	#region argument list

	private long? mUserId;
	

	private int? mLevelType;
	

	private int? mLevelNum;
	

	private string mLevelName;
	

	/// <summary>
	/// canUnlock only proceeds when this is exactly 0; null or any other value makes it return
	/// false.
	/// </summary>
	private int? mStatus;
	

	/// <summary>
	/// canUnlock requires this to be non-null and exactly 0.
	/// </summary>
	private int? mLocked;
	

	/// <summary>
	/// Count slots 0 to 11 are reached by index through getToyCount(int) and addToyCount;
	/// addToyCount turns a null slot into 0 before adding.
	/// </summary>
	private int? mCnt0;
	

	private int? mCnt1;
	

	private int? mCnt2;
	

	private int? mCnt3;
	

	private int? mCnt4;
	

	private int? mCnt5;
	

	private int? mCnt6;
	

	private int? mCnt7;
	

	private int? mCnt8;
	

	private int? mCnt9;
	

	private int? mCnt10;
	

	private int? mCnt11;
	

	private long? mUpdateDate;
	

	private long? mCreateDate;
	

	/// <summary>
	/// Total slots 0 to 11 are compared with the Level min values in canUnlock and tested for being
	/// positive in shouldShowTheLevel.
	/// </summary>
	private int? mTot0;
	

	private int? mTot1;
	

	private int? mTot2;
	

	private int? mTot3;
	

	private int? mTot4;
	

	private int? mTot5;
	

	private int? mTot6;
	

	private int? mTot7;
	

	private int? mTot8;
	

	private int? mTot9;
	

	private int? mTot10;
	

	private int? mTot11;
	

	#endregion

	#region Method

	public long? userId {
		get {
			return mUserId;
		}
		set {
			mUserId = value;
		}
	}


	public int? levelType {
		get {
			return mLevelType;
		}
		set {
			mLevelType = value;
		}
	}


	public int? levelNum {
		get {
			return mLevelNum;
		}
		set {
			mLevelNum = value;
		}
	}


	public string levelName {
		get {
			return mLevelName;
		}
		set {
			mLevelName = value;
		}
	}


	public int? status {
		get {
			return mStatus;
		}
		set {
			mStatus = value;
		}
	}


	public int? locked {
		get {
			return mLocked;
		}
		set {
			mLocked = value;
		}
	}


	public int? cnt0 {
		get {
			return mCnt0;
		}
		set {
			mCnt0 = value;
		}
	}


	public int? cnt1 {
		get {
			return mCnt1;
		}
		set {
			mCnt1 = value;
		}
	}


	public int? cnt2 {
		get {
			return mCnt2;
		}
		set {
			mCnt2 = value;
		}
	}


	public int? cnt3 {
		get {
			return mCnt3;
		}
		set {
			mCnt3 = value;
		}
	}


	public int? cnt4 {
		get {
			return mCnt4;
		}
		set {
			mCnt4 = value;
		}
	}


	public int? cnt5 {
		get {
			return mCnt5;
		}
		set {
			mCnt5 = value;
		}
	}


	public int? cnt6 {
		get {
			return mCnt6;
		}
		set {
			mCnt6 = value;
		}
	}


	public int? cnt7 {
		get {
			return mCnt7;
		}
		set {
			mCnt7 = value;
		}
	}


	public int? cnt8 {
		get {
			return mCnt8;
		}
		set {
			mCnt8 = value;
		}
	}


	public int? cnt9 {
		get {
			return mCnt9;
		}
		set {
			mCnt9 = value;
		}
	}


	public int? cnt10 {
		get {
			return mCnt10;
		}
		set {
			mCnt10 = value;
		}
	}


	public int? cnt11 {
		get {
			return mCnt11;
		}
		set {
			mCnt11 = value;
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


	public long? createDate {
		get {
			return mCreateDate;
		}
		set {
			mCreateDate = value;
		}
	}


	public int? tot0 {
		get {
			return mTot0;
		}
		set {
			mTot0 = value;
		}
	}


	public int? tot1 {
		get {
			return mTot1;
		}
		set {
			mTot1 = value;
		}
	}


	public int? tot2 {
		get {
			return mTot2;
		}
		set {
			mTot2 = value;
		}
	}


	public int? tot3 {
		get {
			return mTot3;
		}
		set {
			mTot3 = value;
		}
	}


	public int? tot4 {
		get {
			return mTot4;
		}
		set {
			mTot4 = value;
		}
	}


	public int? tot5 {
		get {
			return mTot5;
		}
		set {
			mTot5 = value;
		}
	}


	public int? tot6 {
		get {
			return mTot6;
		}
		set {
			mTot6 = value;
		}
	}


	public int? tot7 {
		get {
			return mTot7;
		}
		set {
			mTot7 = value;
		}
	}


	public int? tot8 {
		get {
			return mTot8;
		}
		set {
			mTot8 = value;
		}
	}


	public int? tot9 {
		get {
			return mTot9;
		}
		set {
			mTot9 = value;
		}
	}


	public int? tot10 {
		get {
			return mTot10;
		}
		set {
			mTot10 = value;
		}
	}


	public int? tot11 {
		get {
			return mTot11;
		}
		set {
			mTot11 = value;
		}
	}

	/// <summary>
	/// Returns true only when lvl is non-null, mLocked and mStatus are both 0, counts 0 to 7 are
	/// all non-null and positive, and totals 0 to 7 each reach the matching min in lvl. Slots 8 to
	/// 11 are not examined. For example, with locked 0, status 0, every cnt0 to cnt7 at 1, tot3 at
	/// 4 and min3 at 5, the result is false.
	/// </summary>
	public bool canUnlock(Level lvl){
		if (lvl == null || mLocked == null || mLocked.Value != 0) {
			return false;		
		}
	
		if (mStatus != null && mStatus.Value == 0) {
			if(mCnt0 != null && mCnt1 != null && mCnt2 != null && mCnt3 != null && mCnt4 != null 
				&& mCnt5 != null && mCnt6 != null && mCnt7 != null){
				if(mCnt0.Value > 0 && mCnt1.Value > 0 && mCnt2.Value > 0 && mCnt3.Value > 0 && mCnt4.Value > 0 
					&& mCnt5.Value > 0 && mCnt6.Value > 0 && mCnt7.Value > 0){
					// Each null test comes before its .Value read, so a null total or min
					// short-circuits to false instead of throwing.
					if(mTot0 != null && lvl.min0 != null && (mTot0.Value >= lvl.min0.Value)
						&& mTot1 != null && lvl.min1 != null && mTot1.Value >= lvl.min1.Value
						&& mTot2 != null && lvl.min2 != null && mTot2.Value >= lvl.min2.Value
						&& mTot3 != null && lvl.min3 != null && mTot3.Value >= lvl.min3.Value
						&& mTot4 != null && lvl.min4 != null && mTot4.Value >= lvl.min4.Value
						&& mTot5 != null && lvl.min5 != null && mTot5.Value >= lvl.min5.Value
						&& mTot6 != null && lvl.min6 != null && mTot6.Value >= lvl.min6.Value
						&& mTot7 != null && lvl.min7 != null && mTot7.Value >= lvl.min7.Value)
					{
							return true;
					}
				}	
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the raw count for slots 0 to 11, which may be null. Any other index returns 0 rather
	/// than null, so getToyCount(12) gives 0.
	/// </summary>
	public int? getToyCount(int index)
	{
		switch (index) {
		case 0:
			return mCnt0;
		case 1:
			return mCnt1;
		case 2:
			return mCnt2;
		case 3:
			return mCnt3;
		case 4:
			return mCnt4;
		case 5:
			return mCnt5;
		case 6:
			return mCnt6;
		case 7:
			return mCnt7;
		case 8:
			return mCnt8;
		case 9:
			return mCnt9;
		case 10:
			return mCnt10;
		case 11:
			return mCnt11;
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Same indexing as getToyCount(int), but over the totals: slots 0 to 11 return the stored
	/// value or null, and other indexes return 0.
	/// </summary>
	public int? getToyTotalCount(int index){
		switch (index) {
		case 0:
			return mTot0;
		case 1:
			return mTot1;
		case 2:
			return mTot2;
		case 3:
			return mTot3;
		case 4:
			return mTot4;
		case 5:
			return mTot5;
		case 6:
			return mTot6;
		case 7:
			return mTot7;
		case 8:
			return mTot8;
		case 9:
			return mTot9;
		case 10:
			return mTot10;
		case 11:
			return mTot11;
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// A null slot is treated as 0, then count is added (negative values subtract) and the new
	/// value is returned. For example, with mCnt2 null, addToyCount(2, 3) returns 3, and a
	/// following addToyCount(2, -1) returns 2. An index outside 0 to 11 changes nothing and returns
	/// 0, the same result as a slot that has just become 0.
	/// </summary>
	public int addToyCount(int index, int count){
		switch (index) {
		case 0:
			if(mCnt0 == null){
				mCnt0 = 0;
			}
			mCnt0 = mCnt0 + count;
			return mCnt0.Value;
		case 1:
			if(mCnt1 == null){
				mCnt1 = 0;
			}
			mCnt1 = mCnt1 + count;
			return mCnt1.Value;
		case 2:
			if(mCnt2 == null){
				mCnt2 = 0;
			}
			mCnt2 = mCnt2 + count;
			return mCnt2.Value;
		case 3:
			if(mCnt3 == null){
				mCnt3 = 0;
			}
			mCnt3 = mCnt3 + count;
			return mCnt3.Value;
		case 4:
			if(mCnt4 == null){
				mCnt4 = 0;
			}
			mCnt4 = mCnt4 + count;
			return mCnt4.Value;
		case 5:
			if(mCnt5 == null){
				mCnt5 = 0;
			}
			mCnt5 = mCnt5 + count;
			return mCnt5.Value;
		case 6:
			if(mCnt6 == null){
				mCnt6 = 0;
			}
			mCnt6 = mCnt6 + count;
			return mCnt6.Value;
		case 7:
			if(mCnt7 == null){
				mCnt7 = 0;
			}
			mCnt7 = mCnt7 + count;
			return mCnt7.Value;
		case 8:
			if(mCnt8 == null){
				mCnt8 = 0;
			}
			mCnt8 = mCnt8 + count;
			return mCnt8.Value;
		case 9:
			if(mCnt9 == null){
				mCnt9 = 0;
			}
			mCnt9 = mCnt9 + count;
			return mCnt9.Value;
		case 10:
			if(mCnt10 == null){
				mCnt10 = 0;
			}
			mCnt10 = mCnt10 + count;
			return mCnt10.Value;
		case 11:
			if(mCnt11 == null){
				mCnt11 = 0;
			}
			mCnt11 = mCnt11 + count;
			return mCnt11.Value;
		default:
			return 0;
		}		
	}
	
	/// <summary>
	/// True as soon as any of the twelve totals is non-null and above 0; when all are null or
	/// non-positive it returns false.
	/// </summary>
	public bool shouldShowTheLevel(){
		if((mTot0 != null && mTot0.Value > 0) || (mTot1 != null && mTot1.Value > 0) || (mTot2 != null && mTot2.Value > 0)
			|| (mTot3 != null && mTot3.Value > 0) || (mTot4 != null && mTot4.Value > 0) || (mTot5 != null && mTot5.Value > 0)
			|| (mTot6 != null && mTot6.Value > 0) || (mTot7 != null && mTot7.Value > 0) || (mTot8 != null && mTot8.Value > 0)
			|| (mTot9 != null && mTot9.Value > 0) || (mTot10 != null && mTot10.Value > 0) || (mTot11 != null && mTot11.Value > 0)
		){
			return true;		
		}
		return false;
	}
	
	/// <summary>
	/// Reads levelType.Value and levelNum.Value, so both must be set or an
	/// InvalidOperationException is thrown before any lookup.
	/// </summary>
	public bool canGetReward(int minLvl){
		Level lvl = LevelManager.GetLevel(levelType.Value, levelNum.Value);
		int userLvl = UserManager.getUser().level;
		// Past this gate, a GOLD level is accepted whatever the user's level is; any other type
		// needs the user's level to equal minLvl exactly, or the result is false.
		if(levelType.Value == (int)LevelType.GOLD || userLvl == minLvl)
		{
			// Only slots whose toy is set in the Level are checked. Such a slot fails when its
			// count is null or below the min, and its min must be non-null because .Value is read.
			// For example, toy0 set, min0 at 2 and cnt0 at 1 gives false.
			if((lvl.toy0 != null && (mCnt0 == null || mCnt0.Value < lvl.min0.Value))
				|| (lvl.toy1 != null && (mCnt1 == null || mCnt1.Value < lvl.min1.Value))
				|| (lvl.toy2 != null && (mCnt2 == null || mCnt2.Value < lvl.min2.Value))
				|| (lvl.toy3 != null && (mCnt3 == null || mCnt3.Value < lvl.min3.Value))
				|| (lvl.toy4 != null && (mCnt4 == null || mCnt4.Value < lvl.min4.Value))
				|| (lvl.toy5 != null && (mCnt5 == null || mCnt5.Value < lvl.min5.Value))
				|| (lvl.toy6 != null && (mCnt6 == null || mCnt6.Value < lvl.min6.Value))
				|| (lvl.toy7 != null && (mCnt7 == null || mCnt7.Value < lvl.min7.Value))
				|| (lvl.toy8 != null && (mCnt8 == null || mCnt8.Value < lvl.min8.Value))
				|| (lvl.toy9 != null && (mCnt9 == null || mCnt9.Value < lvl.min9.Value))
				|| (lvl.toy10 != null && (mCnt10 == null || mCnt10.Value < lvl.min10.Value))
				|| (lvl.toy11 != null && (mCnt11 == null || mCnt11.Value < lvl.min11.Value))
			){
				return false;
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Counts how many of the twelve count slots hold a positive value, giving 0 to 12. For
	/// example, cnt0 at 3, cnt1 at 0, cnt4 at 1 and the rest null gives 2.
	/// </summary>
	public int getToyCount(){
		int count = 0;
		if(cnt0 != null && cnt0 > 0){
			count ++;
		}
		if(cnt1 != null && cnt1 > 0){
			count ++;
		}
		if(cnt2 != null && cnt2 > 0){
			count ++;
		}
		if(cnt3 != null && cnt3 > 0){
			count ++;
		}
		if(cnt4 != null && cnt4 > 0){
			count ++;
		}
		if(cnt5 != null && cnt5 > 0){
			count ++;
		}
		if(cnt6 != null && cnt6 > 0){
			count ++;
		}
		if(cnt7 != null && cnt7 > 0){
			count ++;
		}
		if(cnt8 != null && cnt8 > 0){
			count ++;
		}
		if(cnt9 != null && cnt9 > 0){
			count ++;
		}
		if(cnt10 != null && cnt10 > 0){
			count ++;
		}
		if(cnt11 != null && cnt11 > 0){
			count ++;
		}
		return count;
	}

	/// <summary>
	/// Matches on userId, levelName, levelType and levelNum. Two nulls in a nullable field compare
	/// equal. A null levelName on this object throws inside the try, and any exception caught there
	/// makes the result false, as does a null or non-UserLevel argument.
	/// </summary>
	public override bool Equals(object ulObj){
		try{
			if (ulObj != null && ulObj is UserLevel) {
				UserLevel l = (UserLevel)ulObj;
				return userId.Equals(l.userId) && levelName.Equals(l.levelName) && levelType.Equals(l.levelType) && levelNum.Equals(l.levelNum);
			}
		}catch(Exception){
		}
		return false;
	}

	#endregion
}
