/*
 * Shows the player's gold and silver balances and a countdown to the next silver top-up, and
 * applies that top-up to the account once the countdown ends. Start subscribes to account updates,
 * reads the account and tries a top-up. Each LateUpdate then redraws the labels, asks getTimeLess
 * whether the interval has passed and, if so, calls addSilverBalance. The account and flags are
 * static, so every instance shares one account, one countdown and one set of flags.
 */
using UnityEngine;
using System;
using System.Text;

public class UpdateCountDown : MonoBehaviour
{
    public GameObject mGOLblGoldAccount;
    public GameObject mGOLblSilverAccount;
    public GameObject mGOLblCountdown;
    public GameObject mGOSprtGoldIcon;

    static Account mAccount;
    static bool mArriveTop = true;
    static bool mTimeUp = true;
    static Animation mIconAnim;
    static bool mIsCounting = true;

    void Start()
    {
        UserManager.registUpdateAccountListener(UpdateAccountListener);
        mAccount = UserManager.getAccount();
        addSilverBalance();
    }

    void OnDestroy()
    {
        UserManager.unregistUpdateAccountListener(UpdateAccountListener);
    }

    public void UpdateAccountListener(Account account)
    {
        mAccount = account;
        // Counting restarts only when a full return still fits under the cap. For example, with
        // max 100 and return 10, a balance of 90 restarts it but 95 does not. A null balance1
        // makes the comparison false.
        if (mAccount.balance1 <= (mAccount.maxReturnNum - mAccount.silverReturnNum))
        {
            if (mArriveTop)
            {
                mIsCounting = true;
                mArriveTop = false;
                addSilverBalance();
            }
        }
    }

    void LateUpdate()
    {
        if (mAccount == null)
        {
            return;
        }

        string strGoldAccount = "" + (mAccount.balance0.HasValue ? mAccount.balance0.Value : 0);
        string strSilverAccount = "" + (mAccount.balance1.HasValue ? mAccount.balance1.Value : 0);
        
        setLblContent(mGOLblGoldAccount, strGoldAccount);
        setLblContent(mGOLblSilverAccount, strSilverAccount);
        // getTimeLess writes mTimeUp through ref, so the check below uses this frame's result.
        setLblContent(mGOLblCountdown, getTimeLess(ref mTimeUp));

        if (mTimeUp && !mArriveTop && mIsCounting)
        {
            addSilverBalance();
        }
    }

    public void playIconAnim()
    {
        if (mGOSprtGoldIcon != null)
        {
            Animation anim = mGOSprtGoldIcon.GetComponent<Animation>();
            if (anim != null)
            {
                anim.gameObject.layer = 1;
                anim.Play("coin");
            }
        }
    }

    public static void IconAnim()
    {
        // Reaches instances by message name, so playIconAnim must keep this exact name.
        NGUITools.Broadcast("playIconAnim");
    }

    void setLblContent(GameObject go, string txt)
    {
        if (go == null)
        {
            return;
        }

        if (txt == null)
        {
            txt = string.Empty;
        }

        UILabel label = go.GetComponent<UILabel>();
        // The label is written only when its text changes, not on every frame.
        if (label != null && (!string.Equals(label.text, txt)))
        {
            label.text = txt;
        }
    }

    public string getTimeLess(ref bool timeUp)
    {
        // Returns "00:00" with timeUp false whenever no countdown can run: there is no account,
        // the top has been reached, or the interval is missing or zero.
        if (mAccount == null || mArriveTop || mAccount.returnSilverTimeInterval == null || mAccount.returnSilverTimeInterval == 0)
        {
            timeUp = false;
            return "00:00";
        }

        if (mAccount.returnSilverDate == null)
        {
            timeUp = false;
            return "00:00";
        }

        long returnSilverDate = mAccount.returnSilverDate.Value;
        long curTime = Util.getCurrentTimeInMilliseconds();
        long timeEclipsed = curTime - returnSilverDate;
        long? timeLess = mAccount.returnSilverTimeInterval != null ? mAccount.returnSilverTimeInterval - timeEclipsed : null;

        if (timeLess == null)
        {
            timeUp = false;
            return "00:00";
        }

        if (timeLess != null && timeLess <= 0)
        {
            timeUp = true;
            return "00:00";
        }

        // timeLess is in milliseconds. sec is the milliseconds left within the current minute,
        // padded to five digits so its first two digits are whole seconds. For example, 125300
        // gives min 2 and sec 5300, which pads to "05300" and returns "02:05". Minutes are not
        // capped, so 100 or more minutes show three digits.
        long? sec = timeLess % 60000;
        long? min = timeLess / 60000;
        
        StringBuilder sbSec = new StringBuilder();
        if (sec < 10000)
        {
            sbSec.Append("0");
        }

        if (sec < 1000)
        {
            sbSec.Append("0");
        }
        
        sbSec.Append(sec);
        
        StringBuilder sbMin = new StringBuilder();
        if (min < 10)
        {
            sbMin.Append("0");
        }
        sbMin.Append(min);

        return (sbMin.ToString() + ":" + sbSec.ToString().Substring(0, 2));
    }

    public void addSilverBalance()
    {
        if (!mIsCounting)
        {
            return;
        }

        // Clearing mTimeUp first keeps LateUpdate from calling again until getTimeLess reports
        // that the interval has passed.
        mTimeUp = false;
        if (!mArriveTop && mAccount != null)
        {
            if (mAccount.balance1 != null)
            {
                if (mAccount.balance1 < mAccount.maxReturnNum)
                {
                    // A missing interval counts as Int64.MaxValue, so no top-up happens.
                    if (mAccount.returnSilverDate != null && (Util.getCurrentTimeInMilliseconds() - mAccount.returnSilverDate.Value) >= (mAccount.returnSilverTimeInterval != null ? mAccount.returnSilverTimeInterval.Value : Int64.MaxValue))
                    {
                        // The balance is capped at maxReturnNum. For example, 95 plus 10 with max
                        // 100 gives 100 and sets mArriveTop, which stops the countdown until the
                        // listener sees a low enough balance.
                        long newBalance = Math.Min(mAccount.maxReturnNum, mAccount.balance1.Value + mAccount.silverReturnNum);
                        mAccount.balance1 = newBalance;

                        if (newBalance < mAccount.maxReturnNum) 
                        {
                            mArriveTop = false;
                            mTimeUp = false;
                        }
                        else
                        {
                            mArriveTop = true;
                            mTimeUp = true;
                        }
                        // The interval restarts from now, so at most one return is added per
                        // elapsed period, however late this runs.
                        mAccount.returnSilverDate = Util.getCurrentTimeInMilliseconds();
                    }
                }
            }
        }
    }
}
