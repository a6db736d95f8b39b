/*
 * Shows a progress bar for the time elapsed since the account's last silver return, measured
 * against its return interval. The account is fetched lazily through UserManager. Its callback,
 * and a coroutine that runs four seconds after Start, both call addSilverBalance. Each LateUpdate
 * shows or hides the bar, advances it, and acts when it fills.
 */
using UnityEngine;

public class TimeCountdown : MonoBehaviour {
	public GameObject mGOProgressBar;
	private UISlider mSlider;
    /// <summary>
    /// Static, so it is shared by every instance; Start resets it.
    /// </summary>
    private static long mLastAddTime = 0;
	public UISlider silder {
		get {
			if (mSlider == null && mGOProgressBar != null) {
                mSlider = mGOProgressBar.GetComponent<UISlider>();
			}
			return mSlider;
		}
	}
	
	private Account mAccount;
	public Account account {
		get {
			if (mAccount == null) {
				mAccount = UserManager.getAccount(delegate(Account account) {
					mAccount = account;
					addSilverBalance();
				});
			}
			return mAccount;
		}
	}
	
	private static bool mAddingSilver = false;
	
	private bool mCounting = false;
	
	public System.Collections.IEnumerator delayAddSilverBalance() {
		yield return new WaitForSeconds(4.0f);
		if (account != null) {
			addSilverBalance();
		}
	}
	
    void Start() {
		mAddingSilver = false;
		mLastAddTime = 0;
		StartCoroutine(delayAddSilverBalance());
    }
	
    void LateUpdate() {
		long duration = getTimeDuration();
		
		if (mGOProgressBar != null) {
			if (mCounting && duration > 0) {
				if (!mGOProgressBar.active) {
					mGOProgressBar.SetActiveRecursively(true);
				}
				// Fraction of the interval that has elapsed, e.g. 120000 ms of a 240000 ms
				// interval gives 0.5.
				float value = duration / (float)(mAccount.returnSilverTimeInterval.Value / 1.0f);
				// The bar is only set when the new value exceeds the current one by more than
				// 0.0166.
				if (value - silder.sliderValue > 0.0166) {
					silder.sliderValue = value;
				}
				if (silder.sliderValue >= 1) {
					addSilverBalance();
					long balance1 = mAccount.balance1 ?? 0;
					// Counting stops once balance1 plus the return amount reaches maxReturnNum;
					// otherwise the interval restarts from now.
					if (balance1 + mAccount.silverReturnNum >= mAccount.maxReturnNum) {
						mCounting = false;
					} else {
						mAccount.returnSilverDate = Util.getCurrentTimeInMilliseconds();
					}
					UserManager.addSilverBalance(int.Parse(mAccount.silverReturnNum + string.Empty));
				}
			} else {
				if (mGOProgressBar.active) {
					mGOProgressBar.SetActiveRecursively(false);
				}
			}
		}
    }
	
	public long getTimeDuration() {
		if (mAccount == null || mAccount.returnSilverDate == null || mAccount.returnSilverTimeInterval == null) {
			return 0;
		}
		long duration = Util.getCurrentTimeInMilliseconds() - mAccount.returnSilverDate.Value;
		// A return date in the future clamps the duration to 0, which keeps the bar hidden.
		if (duration < 0) {
			duration = 0;
		}
		return duration;
	}
	
	private void addSilverBalance() {
        long timeInterval = mAccount.returnSilverTimeInterval == null ? 240000 : mAccount.returnSilverTimeInterval.Value;
		if (mAddingSilver 
            || Util.getCurrentTimeInMilliseconds() - mLastAddTime < timeInterval) {
			return;
		}
	}
}
