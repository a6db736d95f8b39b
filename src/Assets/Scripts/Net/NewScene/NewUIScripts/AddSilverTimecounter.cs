/*
 * Shows a countdown on a label and adds silver to the player's account locally. Start hides the
 * progress bar, waits four seconds, then registers a repeating counter with TimeCounter under a
 * fixed tag once the account is loaded. The account getter can also register the counter from its
 * load callback. updateUI displays the remaining time, and workingTime adds the silver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
* 自动加银币功能计时器
*/
public class AddSilverTimecounter : MonoBehaviour {
	
	public const string AddSilverTimecounterTag = "addSilverTimecounter";
	/// <summary>
	/// Milliseconds, so five minutes.
	/// </summary>
	public static long AddSilverTimecounterInterval = 300*1000;
	
	public Account account
	{
		get 
		{
			if (mAccount ==null)
			{
				// The callback stores the loaded account and starts the counter.
				mAccount = UserManager.getAccount(delegate(Account account) 
				{
					mAccount = account;
					startCounter(AddSilverTimecounterInterval);
				});
			}	
			return mAccount;
		}
	}
	
	private Account mAccount;
	
	public GameObject mGOProgressBar;
	public GameObject mLblTime;
	
	public UISlider silder
	{
		get
		{
			if (mSlider == null && mGOProgressBar != null)
			{
				mSlider = mGOProgressBar.GetComponent<UISlider>();
			}
			return mSlider;
		}
	}
		
	private UISlider mSlider;

	void Start()
	{
		mGOProgressBar.SetActiveRecursively (false);
		StartCoroutine (delayStart());
	}

	IEnumerator delayStart ()
	{
		yield return new WaitForSeconds (4);
		if (account != null)
		{
			startCounter(AddSilverTimecounterInterval);
		}
	}

	void startCounter (long timeInterval)
	{
		if (account != null)
		{
			TimeCounter.getTimeCounter().registCounter(new TimeCounter.Counter(gameObject,AddSilverTimecounterTag,timeInterval,-1));
		}
	}
	
	public void updateUI (long interval)
	{
		// Remaining time is the account's return interval minus the elapsed interval passed in.
		NGUIUtil.setLblContent(mLblTime,getTimeStr(mAccount.returnSilverTimeInterval.Value - interval));
	}

	private string getTimeStr (long time)
	{
		long min  = 0;
		long sec  = 0;
		if (time  > 1000 * 60)
			min = time / (1000 * 60);
		
		// Example: 125000 ms gives min 2 and sec 5, shown as "02:05".
		sec = time % (1000 * 60) / 1000;
		return (min < 10 ? "0" + min : min + "")  + ":" + (sec < 10 ? "0" + sec : "" + sec);
	}
	
	void addSilverLocal ()
	{
		long balacne1 = (mAccount.balance1 == null) ? 0 : mAccount.balance1.Value;	
		// The return date is reset only while a full grant still fits under the cap.
		if (balacne1 + mAccount.silverReturnNum  < mAccount.maxReturnNum)
		{
			mAccount.returnSilverDate = Util.getCurrentTimeInMilliseconds();
		}
		
		if (balacne1 < mAccount.maxReturnNum)
		{
			// The grant is capped at the room left under maxReturnNum, so balance 90, max 100 and
			// return 20 adds 10.
			UserManager.addSilverBalance(int.Parse("" + System.Math.Min(mAccount.silverReturnNum, mAccount.maxReturnNum - balacne1)));
		}
	}
	
	public void workingTime(long current)
	{
		if (account == null)
			return;
		addSilverLocal();
	}
}
