/*
 * Renders one award cycle: the issue-number label, a status label, twelve prize images loaded by
 * URL, and twelve prize buttons. The status label shows days left, ended or upcoming.
 * AwardCenter2.setChild injects the cycle and its shared labels through the setters. Update then
 * draws once, on the first frame that has a cycle. Buttons receive the cycle's award value only
 * while the cycle is active, and -1 otherwise, which AwardCenter2.exchange ignores.
 */
using System;
using UnityEngine;

public class AwardCenterItem2 : MonoBehaviour
{
    /// <summary>
    /// Set by setAwardCycle; until it is non-null, Update draws nothing.
    /// </summary>
    private TeldalinAwardCycle currentAwardCycle;
    /// <summary>
    /// Like mStatus, this is a label owned by AwardCenter2 and passed in, so each item that draws
    /// overwrites the shared text.
    /// </summary>
    public GameObject number;
    public GameObject award0;
    public GameObject award1;
    public GameObject award2;
    public GameObject award3;
    public GameObject award4;
    public GameObject award5;
    public GameObject award6;
    public GameObject award7;
    public GameObject award8;
    public GameObject award9;
    public GameObject award10;
    public GameObject award11;
    /// <summary>
    /// Receives the prize buttons' events; setChild sets it to AwardCenter2's object.
    /// </summary>
    public GameObject mTarget ;
    public GameObject mStatus;
    public GameObject mStatusBg;
    /// <summary>
    /// Stays true until the first draw, which makes initUi run only once per item.
    /// </summary>
    private bool mUpdate = true;
    public void setTarget(GameObject target)
    {
        mTarget = target;
    }

    public void setStatus(GameObject status)
    {
        mStatus = status;
    }

    public void setStatusBg(GameObject statusBg)
    {
        mStatusBg = statusBg;
    }

    public void setAwardCycle(TeldalinAwardCycle awardCycle)
    {
        currentAwardCycle = awardCycle;
    }

    public void setNumberObj(GameObject mNumber)
    {
        this.number = mNumber;
    }
    void Start()
    {
    }

    void Update()
    {
        if (mUpdate && currentAwardCycle != null)
        {
            initUi();
            mUpdate = false;
        }
    }

    void initUi()
    {    
        // Wraps num in a fixed prefix and suffix; e.g. num 5 gives 第5期.
        NGUIUtil.setLblContent(number, "第" + currentAwardCycle.num + "期");
        Debug.Log("end :" + currentAwardCycle.endDate + ", start:" + currentAwardCycle.startDate);
        // Uses the same strict comparisons as AwardCenter2.initUi, so both agree on which cycle is
        // active.
        bool start = Util.getCurrentTimeInMilliseconds() - currentAwardCycle.startDate > 0 ? true : false;
        bool end = currentAwardCycle.endDate - Util.getCurrentTimeInMilliseconds() > 0 ? true : false;
        bool startDay = currentAwardCycle.startDate - Util.getCurrentTimeInMilliseconds() > 0 ? true : false;
        // There are three cases: started and not ended shows the remaining days; started and ended
        // shows the ended text in red; not started shows the upcoming text in green. The
        // [RRGGBB]…[-] tags are NGUI label colour markup.
        if (start)
        {
            if (end)
            {
                long currentTime = currentAwardCycle.endDate - Util.getCurrentTimeInMilliseconds();
                // Integer division truncates to whole days; e.g. 216,000,000 ms left is 216000 s,
                // 3600 min, 60 h, then 60/24 = 2 days, and anything under a day shows 0.
                long date = currentTime / 1000 / 60 / 60 / 24;
                NGUIUtil.setLblContent(mStatus, "还剩" + date + "天结束");
            }
            else
            {
                NGUIUtil.setLblContent(mStatus, "[FA0B0B]已结束[-]");
            }
        }
        else
        {
            NGUIUtil.setLblContent(mStatus, "[51B628]即将开始[-]");
        }
        // Each delegate writes the returned texture into the slot with the same number as its URL
        // field, so slots and URLs must stay paired.
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl0, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award0, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl1, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award1, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl2, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award2, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl3, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award3, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl4, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award4, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl5, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award5, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl6, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award6, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl7, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award7, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl8, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award8, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl9, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award9, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl10, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award10, tt);
        });
        ImageCache.get(this.gameObject, currentAwardCycle.awardToyUrl11, delegate(Texture2D tt, System.Object obj)
        {
            NGUIUtil.setTextureContent(award11, tt);
        });
        // Every button gets mTarget and an index; start and end are computed once above, so all
        // twelve buttons follow the same active rule.
        AwardGoodButton awardGoodButton0 = award0.GetComponent<AwardGoodButton>();
        awardGoodButton0.target = mTarget;
        if (start && end)
        {
            awardGoodButton0.index = currentAwardCycle.award0;
        }
        else
        {
            awardGoodButton0.index = -1;
        }
        AwardGoodButton awardGoodButton1 = award1.GetComponent<AwardGoodButton>();
        awardGoodButton1.target = mTarget;
        if (start && end)
        {
            awardGoodButton1.index = currentAwardCycle.award1;
        }
        else
        {
            awardGoodButton1.index = -1;
        }

        AwardGoodButton awardGoodButton2 = award2.GetComponent<AwardGoodButton>();
        awardGoodButton2.target = mTarget;
        if (start && end)
        {
            awardGoodButton2.index = currentAwardCycle.award2;
        }
        else
        {
            awardGoodButton2.index = -1;
        }

        AwardGoodButton awardGoodButton3 = award3.GetComponent<AwardGoodButton>();
        awardGoodButton3.target = mTarget;
        if (start && end)
        {
            awardGoodButton3.index = currentAwardCycle.award3;
        }
        else
        {
            awardGoodButton3.index = -1;
        }

        AwardGoodButton awardGoodButton4 = award4.GetComponent<AwardGoodButton>();
        awardGoodButton4.target = mTarget;
        if (start && end)
        {
            awardGoodButton4.index = currentAwardCycle.award4;
        }
        else
        {
            awardGoodButton4.index = -1;
        }
        // Same pattern for slots 5 through 11: active cycles pass the award value, and inactive
        // ones pass -1.
        AwardGoodButton awardGoodButton5 = award5.GetComponent<AwardGoodButton>();
        awardGoodButton5.target = mTarget;
        if (start && end)
        {
            awardGoodButton5.index = currentAwardCycle.award5;
        }
        else
        {
            awardGoodButton5.index = -1;
        }

        AwardGoodButton awardGoodButton6 = award6.GetComponent<AwardGoodButton>();
        awardGoodButton6.target = mTarget;
        if (start && end)
        {
            awardGoodButton6.index = currentAwardCycle.award6;
        }
        else
        {
            awardGoodButton6.index = -1;
        }
        AwardGoodButton awardGoodButton7 = award7.GetComponent<AwardGoodButton>();
        awardGoodButton7.target = mTarget;
        if (start && end)
        {
            awardGoodButton7.index = currentAwardCycle.award7;
        }
        else
        {
            awardGoodButton7.index = -1;
        }

        AwardGoodButton awardGoodButton8 = award8.GetComponent<AwardGoodButton>();
        awardGoodButton8.target = mTarget;
        if (start && end)
        {
            awardGoodButton8.index = currentAwardCycle.award8;
        }
        else
        {
            awardGoodButton8.index = -1;
        }
        AwardGoodButton awardGoodButton9 = award9.GetComponent<AwardGoodButton>();
        awardGoodButton9.target = mTarget;
        if (start && end)
        {
            awardGoodButton9.index = currentAwardCycle.award9;
        }
        else
        {
            awardGoodButton9.index = -1;
        }

        AwardGoodButton awardGoodButton10 = award10.GetComponent<AwardGoodButton>();
        awardGoodButton10.target = mTarget;
        if (start && end)
        {
            awardGoodButton10.index = currentAwardCycle.award10;
        }
        else
        {
            awardGoodButton10.index = -1;
        }

        // This is the last slot; adding a prize slot needs a new field, an awardToyUrl, an
        // ImageCache call and a block like this one.
        AwardGoodButton awardGoodButton11 = award11.GetComponent<AwardGoodButton>();
        awardGoodButton11.target = mTarget;
        if (start && end)
        {
            awardGoodButton11.index = currentAwardCycle.award11;
        }
        else
        {
            awardGoodButton11.index = -1;
        }
    }
}
