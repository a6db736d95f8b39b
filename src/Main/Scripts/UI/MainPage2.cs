/*
 * Drives a three-panel main page: index 0 shows the award panel, 1 the PK panel and 2 the capsule
 * panel, and the arrow buttons slide between them with 0.3 second position tweens. The mouseLeft
 * and mouseRight flags lock navigation while a slide runs, and the switchAnimEnd handlers named in
 * each tween release them and fix which arrows are visible. Update polls shared flags: mUpdate
 * asks for a one-shot refresh of account, capsule list, top bar and guide dialogs once level-grow
 * data exists, mCanGetSilverBack toggles the coin-claim widgets, and mIsCapsuleAward schedules
 * each step of the capsule ticker. A capsule draw goes through a server call whose answer adjusts
 * local balances or free-try counts and opens a result dialog targeted at this object. The static
 * capsuleShows list and isShowLoginAward flag outlive a single page instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class MainPage2 : MonoBehaviour {

    /// <summary>
    /// One row of the level-grow JSON array: exp is the experience target for the given level, and
    /// setUserLevelExp matches level against the stored user level plus one.
    /// </summary>
    public class LevelGrow {
        public long level;
        public long exp;
    }

    public GameObject mGOLblExpCount;
    public GameObject mGOLblLevelCount;
    public GameObject mGOSpriteLevel;
    public GameObject mGOLblJinbiCount;
    public GameObject mGOLblTimeCountdown;
    public GameObject mGoSpriteVip;
    public GameObject mGOBtnArrowLeft;
    public GameObject mGOBtnArrowRight;
    public GameObject mGOPanelGetCoin;
    public GameObject mGOSprtGetCoin;
    public GameObject mGOPanelShowCoin;
    public GameObject mGOPanelCapsuleCoin;
    public GameObject mGOPanelCapsuleTitle;
    public GameObject mGOPanelAward;
    public GameObject mGOPanelPk;
    public GameObject mGOPanelCapsule;
    public GameObject mGOCapsuleShowList;

    public GameObject mGoSpritePrice1;
    public GameObject mGoSpritePrice2;
    public GameObject mGoSpritePrice3;

    public GameObject mGoSpriteCapsule1;
    public GameObject mGoSpriteCapsule2;
    public GameObject mGoSpriteCapsule3;

    public GameObject mGOCapsuleShowName;
    public GameObject mGOCapsuleShowSprite;
    public GameObject mGOCapsuleShowIcon;

    public GameObject mGOCapsuleFreelabel1;
    public GameObject mGOCapsuleFreelabel2;
    public GameObject mGOCapsuleFreelabel3;

    /// <summary>
    /// Last account read by setupTopInfo; the other methods read UserManager.getAccount() directly.
    /// </summary>
    private Account mAccount;

    /// <summary>
    /// One-shot trigger for the ticker loop: it is set once an entry is on screen or fresh ticker
    /// data arrives, and Update clears it and starts a 15 second wait before the next random entry.
    /// </summary>
    private bool mIsCapsuleAward;
    /// <summary>
    /// Pending-refresh flag. While it is true, Update reruns the refresh as soon as level-grow data
    /// exists and arrowRightClicked ignores clicks. It starts true, so the first frames after load
    /// trigger a refresh.
    /// </summary>
    private bool mUpdate = true;
    /// <summary>
    /// Cleared when a draw request is sent and set again by that request's success or error
    /// callback, so taps made while a draw is pending are dropped.
    /// </summary>
    private bool mClickCapsule = true;
    Vector2 first = Vector2.zero, second = Vector2.zero;
    /// <summary>
    /// Result of the coin-claim check. Update keeps mGOSprtGetCoin visible and mGOPanelShowCoin
    /// hidden while this is true, and the reverse while it is false.
    /// </summary>
    private bool mCanGetSilverBack;

    /// <summary>
    /// setupMachineVisiable activates only the entry at mCurrentMachineIndex and works out arrow
    /// visibility from this array's length.
    /// </summary>
    public GameObject[] mGOPanelMachine;

    /// <summary>
    /// Panel being shown: 0 award, 1 PK, 2 capsule. The arrow handlers move it one step at a time,
    /// and OnEnable resets it.
    /// </summary>
    private int mCurrentMachineIndex;//当前机台索引

    /// <summary>
    /// True while the capsule panel is current. OnEnable uses it to reopen on that panel, and the
    /// top bar then shows balance0 instead of the VIP sprite.
    /// </summary>
    private bool isCapsule;

    /// <summary>
    /// Refilled from CapsulesManager on each refresh. The capsule panel reads indices 0 to 2, so it
    /// is entered only when this list has at least three entries.
    /// </summary>
    private List<Capsule> capsuleList;

    /// <summary>
    /// Static, so entries fetched once are reused by later instances of this page without another
    /// request.
    /// </summary>
    public static List<CapsuleShow> capsuleShows;

    /// <summary>
    /// Static one-shot: showLoginAward clears it on its first qualifying call, so the login award
    /// dialog is offered at most once per run of the app rather than once per page.
    /// </summary>
    public static bool isShowLoginAward = true;

    // Use this for initialization
    void Start() {

        AudioMgr.configSceneButtonSound();

        // Asks the server whether coins can be claimed. The answer arrives later and takes effect
        // through mCanGetSilverBack in Update.
        canGetSilverBack();

        // Unity runs OnEnable before Start, so mCurrentMachineIndex is already set when this runs.
        setupMachineVisiable();

        // Paired with the unregister call in OnDestroy, so account updates redraw the top bar only
        // while this page exists.
        UserManager.registUpdateAccountListener(updateAccountListener);

        // Both arrows get the menuout clip; OnEnable and initCapsuleSound assign the same clip
        // again.
        if (SettingMgr.getSoundEffect())
        {
            AudioClip clip = Resources.Load("Audio/Music/menuout") as AudioClip;
            UIButtonSound buttonSound = mGOBtnArrowLeft.GetComponent<UIButtonSound>();
            buttonSound.audioClip = clip;
            UIButtonSound buttonSound1 = mGOBtnArrowRight.GetComponent<UIButtonSound>();
            buttonSound1.audioClip = clip;
        }
    }

    /// <summary>
    /// Ignores the passed account and rereads it through setupTopInfo.
    /// </summary>
    public void updateAccountListener(Account acc) {
        setupTopInfo();
    }

    // Update is called once per frame
    void Update() {
        // Runs on the first frame where a refresh is pending and the level-grow JSON has arrived,
        // then clears mUpdate. Each such refresh also reruns showNewGuide, which checks the guide
        // steps and the one-shot login award.
        if (mUpdate && UserManager.getLevelGrow() != null) {

            UserManager.updateAccount(null);

            capsuleList = CapsulesManager.getCapsules();

            setupTopInfo();
            setupMachineVisiable();

            mUpdate = false;
            mouseLeft = false;          
            showNewGuide();
        }
        // True whenever the claim sprite's active state differs from mCanGetSilverBack, so
        // SetActiveRecursively runs only on a change and not every frame.
        if ((mCanGetSilverBack && !mGOSprtGetCoin.active)
            || (!mCanGetSilverBack && mGOSprtGetCoin.active)) {
            mGOSprtGetCoin.SetActiveRecursively(mCanGetSilverBack);
            NGUIUtil.setSpriteContent(mGOSprtGetCoin,"get_coin_bg");
        }

        // Same pattern for the show-coin panel, whose active state must be the opposite of
        // mCanGetSilverBack.
        if ((mCanGetSilverBack && mGOPanelShowCoin.active)
            || (!mCanGetSilverBack && !mGOPanelShowCoin.active)) {
            mGOPanelShowCoin.SetActiveRecursively(!mCanGetSilverBack);
            NGUIUtil.setSpriteContent(mGOSprtGetCoin,"get_coin_bg");
        }
       

        
        // Count > 1 matches getRandomCapsuleShow, which returns null for a single entry. Clearing
        // the flag first stops later frames from starting more coroutines. The coroutine's call to
        // initTitleCapsule sets the flag again, so entries change every 15 seconds.
        if (mIsCapsuleAward && capsuleShows != null && capsuleShows.Count > 1)
        {
            mIsCapsuleAward = false;
            StartCoroutine(updateCapsuleShowYield(15.0f));
        }
        
    }

    /// <summary>
    /// Restores the page each time it becomes active. The capsule branch reopens directly at index
    /// 2 with no slide; the other branch resets to the award panel at index 0 and requests a
    /// refresh.
    /// </summary>
    void OnEnable() {

        setUserLevelExp();
        
        if (isCapsule) { 

            // A null balance0 is shown as 0. The same null-as-zero rule is used wherever balance0
            // or balance1 is read in this class.
            long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, balance0 + "");
            NGUIUtil.setSpriteContent(mGoSpriteVip, "niudanji_zuanshi");

            // On the last panel only leftward moves are possible, so mouseLeft is open and
            // mouseRight ends up cleared.
            mouseLeft = true;
            mGOBtnArrowLeft.SetActiveRecursively(true);
            mGOBtnArrowRight.SetActiveRecursively(false);
            mCurrentMachineIndex = 2;

            mouseRight = true;
            mouseRight = false;
            mGOPanelPk.SetActiveRecursively(false);
            mGOPanelAward.SetActiveRecursively(false);
            mGOPanelCapsule.SetActiveRecursively(true);
            mGOPanelCapsule.transform.localPosition = new Vector3(0, 0, 0);

            // Shows a ticker entry at once when cached data exists; initTitleCapsule then re-arms
            // mIsCapsuleAward for the 15 second loop.
            if (capsuleShows != null && capsuleShows.Count > 1)
            {
                mIsCapsuleAward = false;
                initTitleCapsule();               
            }

            initCapsuleSound();
        }
        else {
            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, string.Empty);

            setupUserVip();

            mouseLeft = false;

            mGOBtnArrowLeft.SetActiveRecursively(false);
            mGOBtnArrowRight.SetActiveRecursively(true);
            mCurrentMachineIndex = 0;

            // Requests a refresh so Update redraws the top bar and capsule list. arrowRightClicked
            // does nothing until that refresh has run.
            mUpdate = true;
            mouseRight = true;
            mGOPanelPk.SetActiveRecursively(false);
            mGOPanelCapsule.SetActiveRecursively(false);
            mGOPanelAward.SetActiveRecursively(true);
            mGOPanelAward.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (SettingMgr.getSoundEffect())
        {
            AudioClip clip = Resources.Load("Audio/Music/menuout") as AudioClip;
            UIButtonSound buttonSound = mGOBtnArrowLeft.GetComponent<UIButtonSound>();
            buttonSound.audioClip = clip;
            UIButtonSound buttonSound1 = mGOBtnArrowRight.GetComponent<UIButtonSound>();
            buttonSound1.audioClip = clip;
        }
    }

    void OnDestroy() {
        UserManager.unregistUpdateAccountListener(updateAccountListener);
    }


    /// <summary>
    /// Example with three machine panels: at index 1 only entry 1 is active and both arrows show;
    /// at index 0 the left arrow hides, and at index 2 the right arrow hides.
    /// </summary>
    void setupMachineVisiable() {
        int length = mGOPanelMachine.Length;
        for (int i = 0; i < length; i++) {
            mGOPanelMachine[i].SetActiveRecursively(i == mCurrentMachineIndex);
        }

        mGOBtnArrowLeft.SetActiveRecursively(mCurrentMachineIndex > 0);
        mGOBtnArrowRight.SetActiveRecursively(mCurrentMachineIndex < length - 1);
    }


    /// <summary>
    /// Redraws the top bar: the balance1 label and the level bar, then either balance0 with a fixed
    /// sprite on the capsule panel or the VIP sprite elsewhere.
    /// </summary>
    void setupTopInfo() {
        mAccount = UserManager.getAccount();
        if (mAccount != null) {
            NGUIUtil.setLblContent(mGOLblJinbiCount, (mAccount.balance1 == null ? 0 : mAccount.balance1) + ""); 
        }

        setUserLevelExp();

        if (isCapsule) {
            long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, balance0 + "");
            NGUIUtil.setSpriteContent(mGoSpriteVip, "niudanji_zuanshi");
        }
        else {
            setupUserVip();
        }
    }

    void setUserLevelExp() {

        // The displayed level is the stored one plus one, and that same value is looked up in the
        // level-grow table. A stored level of 2 shows as 3 and uses the row whose level is 3.
        long userLevel = UserManager.getUserLevel() + 1;
        long userExp = UserManager.getUserExp();
        string levelGrow = UserManager.getLevelGrow();
        Debug.Log("userLevel:" + userLevel + " userExp:" + userExp + " levelGrow:" + levelGrow);

        List<LevelGrow> levelGrows = JsonUtil.DeserializeArray<LevelGrow>(levelGrow);
        // Stays 0 when the JSON is null or has no row for this level, and the label then reads
        // userExp/0.
        long exp = 0;

        if (levelGrows != null) {
            // If the table repeats a level, the first matching row wins.
            foreach (LevelGrow mconf in levelGrows) {
                if (mconf.level == userLevel) {
                    exp = mconf.exp;
                    break;
                }
            }
        }

        // The bar's length comes from its x scale; getExpPercent picks the width step.
        mGOSpriteLevel.transform.localScale = getExpPercent(userExp, exp);
        NGUIUtil.setLblContent(mGOLblLevelCount, userLevel + "");
        NGUIUtil.setLblContent(mGOLblExpCount, userExp + "/" + exp);
    }

    /// <summary>
    /// Maps progress to a bar width in steps of 10 from 50 to 150, with y fixed at 35. Zero
    /// experience returns 50 at once. Example: 45 of 100 is 45 percent, which falls in the 40 to 50
    /// band and gives width 100. Percentages above 99, including exactly 100, and the infinity
    /// produced when exp is 0, match no band and also give 50.
    /// </summary>
    Vector3 getExpPercent(long userExp, long exp) {
        if (userExp == 0) {
            return new Vector3(50, 35, 1f);
        }

        float _userExp = 0;
        float _exp = 0;
        float.TryParse(userExp + "", out _userExp);
        float.TryParse(exp + "", out _exp);

        float exper = (_userExp / _exp) * 100;
        Debug.Log("cureent:" + _userExp / _exp + " , " + exper);

        float width = 50;

        if (exper > 0 && exper <= 10) {
            width = 60;
        }
        if (exper > 10 && exper <= 20) {
            width = 70;
        }
        if (exper > 20 && exper <= 30) {
            width = 80;
        }
        if (exper > 30 && exper <= 40) {
            width = 90;
        }
        if (exper > 40 && exper <= 50) {
            width = 100;
        }
        if (exper > 50 && exper <= 60) {
            width = 110;
        }
        if (exper > 60 && exper <= 70) {
            width = 120;
        }
        if (exper > 70 && exper <= 80) {
            width = 130;
        }
        if (exper > 80 && exper <= 90) {
            width = 140;
        }
        if (exper > 90 && exper <= 99) {
            width = 150;
        }

        return new Vector3(width, 35, 1f);
    }

    /// <summary>
    /// Blocked while both slide flags are cleared, as during a slide away from the first panel. The
    /// award center opens only once award cycles are loaded, and the guide step is broadcast first
    /// when the new-user guide is running.
    /// </summary>
    public void toAwaydCenter() {
        if (mouseLeft || mouseRight) {
       
            if (AwardManager.getAwardCycles() != null) {
                if (UserManager.isNewGuide()) {
                    NGUITools.Broadcast("mainGuideStep2");
                }
                ScenesManager2.showPanel("Prefab/NewUI2/AwardCenter");
            }
        }
    }

    /// <summary>
    /// Opens store tab 0 only when the goods list is already loaded; otherwise the tap does
    /// nothing.
    /// </summary>
    public void toStoreRmb() {
        if (mouseLeft || mouseRight) {
            List<GoodItem> listResultGood = StoreManager.GetGoodList();
            if (listResultGood != null) {
                GameStore2.storeType = 0;
                ScenesManager2.showPanel("Prefab/NewUI2/GameStore");
            }
        }
    }

    /// <summary>
    /// Same as toStoreRmb, but opens store tab 1.
    /// </summary>
    public void toStoreGold() {
        if (mouseLeft || mouseRight) {
            List<GoodItem> listResultGood = StoreManager.GetGoodList();
            if (listResultGood != null) {
                GameStore2.storeType = 1;
                ScenesManager2.showPanel("Prefab/NewUI2/GameStore");
            }
        }
    }

    /// <summary>
    /// Not blocked by the slide flags. During the new-user guide the PK dialog opens with no
    /// binding check. Otherwise a Sina or QQ binding is required, and a user with neither sees a
    /// toast asking them to bind a social account and is sent to the setup panel.
    /// </summary>
    public void gotoPK() {
        if (UserManager.isNewGuide()) {

            GameObject obj = Util.LoadPrefab("Prefab/NewUI2/ChoosePKDialog2");
            ScenesManager2.showDialog(obj, true);
            return;

        } else 
            if (UserManager.getSinaBinding() == null && UserManager.getQQBinding() == null) {
            ScenesManager.showToast(ScenesManager2.mPanelContainer, "请先绑定一个社交账号！", 3L,
                new Vector3(0, 0, 0), "xiaoxiong");
            ScenesManager2.showPanel("Prefab/NewUI2/Setup2");
            return;
        }

        GameObject obj2 = Util.LoadPrefab("Prefab/NewUI2/ChoosePKDialog2");
        ScenesManager2.showDialog(obj2, true);
                
    }

    /// <summary>
    /// Picks store tab 0 from the capsule panel and tab 2 from elsewhere. Guide step 8 is broadcast
    /// after the store panel opens.
    /// </summary>
    public void gotoBuyCatcher() {
        if (mouseLeft || mouseRight) {
            List<GoodItem> listResultGood = StoreManager.GetGoodList();
            if (listResultGood != null) {
                if (isCapsule) {
                    GameStore2.storeType = 0; //钻石区
                } else {
                    GameStore2.storeType = 2; //机台区
                }
                ScenesManager2.showPanel("Prefab/NewUI2/GameStore");
                if (UserManager.isNewGuide())
                {
                    NGUITools.Broadcast("mainGuideStep8");
                }
            }
        }
    }

    /// <summary>
    /// Moves one panel to the left. The slide starts only while mouseLeft is set, but the index,
    /// isCapsule and top-bar reset below run whether or not it started.
    /// </summary>
    public void arrowLeftClicked() {
        Debug.Log("arrowLeftClicked:" + mCurrentMachineIndex);
        if (mCurrentMachineIndex == 0) {
            return;

        } else if (mCurrentMachineIndex == 1) {
            // From PK to award: the award panel is parked at -640 and both panels tween.
            // switchAnimEndAward then hides the other panels and reopens mouseRight.
            if (mouseLeft || mouseRight) {
                if (mouseLeft)
                {
                    mouseLeft = false;
                    mGOPanelPk.SetActiveRecursively(true);
                    mGOPanelAward.SetActiveRecursively(true);
                    mGOBtnArrowLeft.SetActiveRecursively(false);
                    mGOPanelCapsule.SetActiveRecursively(false);
                    mGOPanelAward.transform.localPosition = new Vector3(-640, 0, 0);
                    showSwitchAnimAward();
                }
            }

            // Leaving the capsule panel clears the balance0 label and puts the VIP sprite back.
            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, string.Empty);
            setupUserVip();

            isCapsule = false;
            mCurrentMachineIndex = 0;

           
        } else if (mCurrentMachineIndex == 2) {
            if (mouseLeft || mouseRight) {
                if (mouseLeft) {
                    // From capsule to PK: the ticker is refreshed before leaving, the PK panel is
                    // parked at -640, and the capsule panel slides out to +640.
                    if (capsuleShows != null && capsuleShows.Count > 1)
                    {
                        mIsCapsuleAward = false;
                        initTitleCapsule();
                    }
                    mouseLeft = false;
                    mGOPanelPk.SetActiveRecursively(true);
                    mGOPanelAward.SetActiveRecursively(false);
                    mGOBtnArrowLeft.SetActiveRecursively(false);
                    mGOPanelCapsule.SetActiveRecursively(true);
                    mGOPanelPk.transform.localPosition = new Vector3(-640, 0, 0);
                    showSwitchAnimPkLeft();
                }
            }

            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, string.Empty);
            setupUserVip();

            isCapsule = false;
            mCurrentMachineIndex = 1;
        }
    }

    /// <summary>
    /// Moves one panel to the right. Guide step 6 is broadcast even when the move is then refused.
    /// Both moves are refused while mUpdate shows a refresh is pending, and nothing happens on the
    /// last panel.
    /// </summary>
    public void arrowRightClicked() {
        Debug.Log("arrowRightClicked :" + mCurrentMachineIndex);
        if (UserManager.isNewGuide())
        {
            NGUITools.Broadcast("mainGuideStep6");
        }
        if (mCurrentMachineIndex == 0) {
            if (mUpdate) {
                return;
            }
            
            if (mouseLeft || mouseRight) {
                if (mouseRight) { 
                    mouseRight = false;
                    mGOPanelAward.SetActiveRecursively(true);
                    mGOPanelPk.SetActiveRecursively(true);
                    mGOPanelCapsule.SetActiveRecursively(false);
                    mGOBtnArrowLeft.SetActiveRecursively(true);
                    
                    // The PK panel starts off-screen at +640 and slides to 0 while the award panel
                    // leaves to -640.
                    mGOPanelPk.transform.localPosition = new Vector3(640, 0, 0);
                    // The right arrow is offered only when at least three capsules exist, since
                    // the capsule panel reads capsuleList[0] to [2].
                    if (capsuleList == null || capsuleList.Count < 3) {
                        mGOBtnArrowRight.SetActiveRecursively(false);
                    }
                    else {
                        mGOBtnArrowRight.SetActiveRecursively(true);
                    }
                    showSwitchAnimPk();
                }
            }
            // As in arrowLeftClicked, these run whether or not the slide started.
            NGUIUtil.setLblContent(mGOPanelCapsuleCoin, string.Empty);
            setupUserVip();

            isCapsule = false;
            mCurrentMachineIndex = 1;
        }
        else if (mCurrentMachineIndex == 1) {
            if (mUpdate) {
                return;
            }
           
            if (mouseLeft || mouseRight) {
                // Unlike the first move, this one changes nothing unless mouseRight is set and
                // three capsules exist.
                if (mouseRight && capsuleList != null && capsuleList.Count >= 3) { 
                    mouseRight = false;
                    mGOPanelAward.SetActiveRecursively(false);
                    mGOPanelPk.SetActiveRecursively(true);
                    mGOPanelCapsule.SetActiveRecursively(true);
                    mGOBtnArrowRight.SetActiveRecursively(false);
                    mGOPanelCapsule.transform.localPosition = new Vector3(640, 0, 0);
                    showSwitchAnimCapsule();


                    long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
                    NGUIUtil.setLblContent(mGOPanelCapsuleCoin, balance0 + "");
                    NGUIUtil.setSpriteContent(mGoSpriteVip, "niudanji_zuanshi");

                    NGUIUtil.setLblContent(mGoSpritePrice1, string.Empty + capsuleList[0].price);
                    NGUIUtil.setLblContent(mGoSpritePrice2, string.Empty + capsuleList[1].price);
                    NGUIUtil.setLblContent(mGoSpritePrice3, string.Empty + capsuleList[2].price);
 
                    // Free tries left are reserver0 minus reserver1; for example, 3 and 1 give 2.
                    int freeTimeCout1 = capsuleList[0].reserver0 - capsuleList[0].reserver1;
                    int freeTimeCout2 = capsuleList[1].reserver0 - capsuleList[1].reserver1;
                    int freeTimeCout3 = capsuleList[2].reserver0 - capsuleList[2].reserver1;
                    NGUIUtil.setLblContent(mGOCapsuleFreelabel1, "今日免费次数：" + freeTimeCout1);
                    NGUIUtil.setLblContent(mGOCapsuleFreelabel2, "今日免费次数：" + freeTimeCout2);
                    NGUIUtil.setLblContent(mGOCapsuleFreelabel3, "今日免费次数：" + freeTimeCout3);


                    mCurrentMachineIndex = 2;
                    // capsuleShowAward either shows a cached ticker entry or fetches new entries.
                    // isCapsule is set last, after the panel's labels are filled.
                    initCapsuleSound();
                    capsuleShowAward();
                    isCapsule = true;
                }
            }
        } else if (mCurrentMachineIndex == 2) {
        }
    }

    public void gotoGuize() {
        AlertDialog2.show("Prefab/NewUI2/CapsuleGuizeDialog", null, null);
    }

    /// <summary>
    /// Draws from capsule 0. The draw is refused with GetZuanshiDialog only when balance0 is below
    /// the price and no free tries are left. For example, balance0 50, price 100, reserver0 3 and
    /// reserver1 3 give 0 tries, so the dialog opens. Otherwise the draw is sent, unless one is
    /// already in flight. Assumes capsuleList holds at least three entries, which arrowRightClicked
    /// checks before entering the capsule panel.
    /// </summary>
    public void gotoCapsule1() {

        long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
        if (balance0 < capsuleList[0].price) {
            int freeTimeCout = capsuleList[0].reserver0 - capsuleList[0].reserver1;
            if (freeTimeCout <= 0)
            {
                AlertDialog2.showByPath("Prefab/NewUI2/GetZuanshiDialog");
            }
            else {
                if (mClickCapsule)
                {
                    mClickCapsule = false;
                    capsuleAward(capsuleList[0].id, capsuleList[0].price, 0);
                }
                      

                
            }
        }
        else {
            if (mClickCapsule)
            {
                mClickCapsule = false;
                capsuleAward(capsuleList[0].id, capsuleList[0].price, 0);
            }
            
        }
    }

    /// <summary>
    /// Same rule as gotoCapsule1, for capsule index 1.
    /// </summary>
    public void gotoCapsule2() {
        long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
        if (balance0 < capsuleList[1].price) {
            int freeTimeCout = capsuleList[1].reserver0 - capsuleList[1].reserver1;
            if (freeTimeCout <= 0)
            {
                AlertDialog2.showByPath("Prefab/NewUI2/GetZuanshiDialog");
            }
            else {

                if (mClickCapsule)
                {
                    mClickCapsule = false;
                    capsuleAward(capsuleList[1].id, capsuleList[1].price, 1);
                }
                     
            }
          
        }
        else {
            if (mClickCapsule)
            {
                mClickCapsule = false;
                capsuleAward(capsuleList[1].id, capsuleList[1].price, 1);
            }
        }
    }

    /// <summary>
    /// Same rule as gotoCapsule1, for capsule index 2.
    /// </summary>
    public void gotoCapsule3() {
        long balance0 = UserManager.getAccount().balance0 == null ? 0 : (long)UserManager.getAccount().balance0;
        if (balance0 < capsuleList[2].price) {
            int freeTimeCout = capsuleList[2].reserver0 - capsuleList[2].reserver1;
            if (freeTimeCout <= 0)
            {
                AlertDialog2.showByPath("Prefab/NewUI2/GetZuanshiDialog");
            }
            else 
            {

                if (mClickCapsule)
                {
                    mClickCapsule = false;
                    capsuleAward(capsuleList[2].id, capsuleList[2].price, 2);
                }
              
            }

        }
        else {
            if (mClickCapsule)
            {
                mClickCapsule = false;
                capsuleAward(capsuleList[2].id, capsuleList[2].price, 2);
            }
        }
    }

    /// <summary>
    /// Passes the next scene and this object's name to LoadingScene through its static fields, set
    /// before switching to the loading scene.
    /// </summary>
    public void toMachine() {
        if (UserManager.isNewGuide())
        {
            NGUITools.Broadcast("mainGuideStep4");
        }

        LoadingScene.rewardItemName = gameObject.name;
        LoadingScene.nextScene = "CatcherLevelGold";
        LoadingScene.PrepareNext = false;
        SceneManager.GoToScene("LoadingScene");
    }

    public void goBack() {
        ScenesManager2.goBack();
    }
    /// <summary>
    /// 是否可以获取补足账户金币数。
    /// </summary>
    public void canGetSilverBack() {
        // Only a code of 0 changes state: it enables the claim and requests a refresh. A null,
        // unparsable or non-zero response leaves mCanGetSilverBack as it was.
        WeltelixAPI.SilverBack.canGetSilverBack(new RPC.Callback(
            delegate(string res, System.Net.WebHeaderCollection header) {
                if (res != null) {
                    var result = JsonUtil.DeserializeObject<Result>(res);
                    if (result != null) {
                        if (result.code == 0) {
                            mCanGetSilverBack = true;
                            mUpdate = true;
                        }
                    }
                }
            }
            ));
    }

    void getSilverBack() {
        // When no claim is available, this only requests a refresh.
        if (!mCanGetSilverBack) {
            mUpdate = true;
            return;
        }
        WeltelixAPI.SilverBack.getSilverBack(new RPC.Callback(
            delegate(string res, System.Net.WebHeaderCollection header) {
                if (res != null) {
                    var result = JsonUtil.DeserializeObject<GetCoinBackResult>(res);
                    if (result != null) {
                        switch (result.code) {
                            case 5000:
                                break;
                            case 5001:

                                break;
                            case 0:
                                // On success the account is reloaded and a toast reports how many
                                // coins were received. Codes 1, 5000 and 5001 are ignored.
                                UserManager.updateAccount(null);
                                ScenesManager.showToast(gameObject, "收到" + result.data.silverBackNum + "金币", 3L,
                                    new Vector3(0, 0, 0), "xiaoxiong");
                                break;
                            case 1:
                                break;
                        }
                    }
                    else {
                    }
                }
            }
            ));
        // Cleared right after sending, without waiting for the response, so the claim widget hides
        // on the next frame and a second tap finds no claim available.
        mCanGetSilverBack = false;
        mUpdate = true;
    }

    /// <summary>
    /// Values 0 to 4 select sprites catcher0 to catcher4; any other value leaves the current sprite
    /// unchanged.
    /// </summary>
    void setupUserVip() {
        int userVip = UserManager.getUserVip();
        if (userVip == 0) {
            NGUIUtil.setSpriteContent(mGoSpriteVip, "catcher0");
        }
        if (userVip == 1) {
            NGUIUtil.setSpriteContent(mGoSpriteVip, "catcher1");
        }
        if (userVip == 2) {
            NGUIUtil.setSpriteContent(mGoSpriteVip, "catcher2");
        }
        if (userVip == 3) {
            NGUIUtil.setSpriteContent(mGoSpriteVip, "catcher3");
        }
        if (userVip == 4) {
            NGUIUtil.setSpriteContent(mGoSpriteVip, "catcher4");
        }
    }

    /// <summary>
    /// Slide locks: each arrow move clears the flag for its direction, and the switchAnimEnd
    /// handlers reopen the directions still available on the new panel. The navigation buttons are
    /// blocked only while both flags are cleared.
    /// </summary>
    bool mouseLeft = true;
    bool mouseRight = true;

    /// <summary>
    /// Two-panel slide back to the award panel: the same tween as the PK-to-award move, but the
    /// arrows are set at once instead of in the finish handler.
    /// </summary>
    void showLeft() {

        print("left");

        

        if (mouseLeft) {
            mouseLeft = false;
            mGOPanelPk.SetActiveRecursively(true);
            mGOPanelAward.SetActiveRecursively(true);
            mGOPanelAward.transform.localPosition = new Vector3(-640, 0, 0);
            showSwitchAnimAward();

            mGOBtnArrowLeft.SetActiveRecursively(false);
            mGOBtnArrowRight.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Two-panel counterpart: slides the PK panel in from +640 and hides the right arrow.
    /// </summary>
    void showRight() {
        print("right");
        if (mouseRight) {
            mouseRight = false;
            mGOPanelAward.SetActiveRecursively(true);
            mGOPanelPk.SetActiveRecursively(true);
            mGOPanelPk.transform.localPosition = new Vector3(640, 0, 0);
            showSwitchAnimPk();

            mGOBtnArrowLeft.SetActiveRecursively(true);
            mGOBtnArrowRight.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Each switch starts two 0.3 second EaseIn tweens. TweenPosition.Begin reuses a tweener
    /// already on the panel, so the outgoing tween's receiver and callback are cleared to stop a
    /// finish handler left over from an earlier slide. Only the incoming panel's tween calls back
    /// here.
    /// </summary>
    void showSwitchAnimAward() {
		TweenPosition tp;
		tp = TweenPosition.Begin(mGOPanelPk, 0.3f, new Vector3(640, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		tp.eventReceiver = null;
		tp.callWhenFinished = null;
		
		tp = TweenPosition.Begin(mGOPanelAward, 0.3f, new Vector3(0, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		tp.eventReceiver = gameObject;
		// objTag becomes the string argument of the finish handler, which the handlers ignore.
		tp.objTag = mGOPanelPk.name;
		tp.callWhenFinished = "switchAnimEndAward";
    }

    /// <summary>
    /// The award panel leaves to -640 and PK comes to 0; when the tween finishes, switchAnimEndPk
    /// is called.
    /// </summary>
    void showSwitchAnimPk() {
		TweenPosition tp;
		tp = TweenPosition.Begin(mGOPanelAward, 0.3f, new Vector3(-640, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		tp.eventReceiver = null;
		tp.callWhenFinished = null;
		
		tp = TweenPosition.Begin(mGOPanelPk, 0.3f, new Vector3(0, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		tp.eventReceiver = gameObject;
		tp.objTag = mGOPanelPk.name;
		tp.callWhenFinished = "switchAnimEndPk";
    }

    /// <summary>
    /// The capsule panel leaves to +640 and PK returns to 0, sharing switchAnimEndPk with the
    /// rightward move.
    /// </summary>
    void showSwitchAnimPkLeft() {
        TweenPosition tp;
        tp = TweenPosition.Begin(mGOPanelCapsule, 0.3f, new Vector3(640, 0, 0));
        tp.method = UITweener.Method.EaseIn;
        tp.eventReceiver = null;
        tp.callWhenFinished = null;

        tp = TweenPosition.Begin(mGOPanelPk, 0.3f, new Vector3(0, 0, 0));
        tp.method = UITweener.Method.EaseIn;
        tp.eventReceiver = gameObject;
        tp.objTag = mGOPanelPk.name;
        tp.callWhenFinished = "switchAnimEndPk";
    }

    /// <summary>
    /// PK leaves to -640 and the capsule panel comes to 0; when the tween finishes,
    /// switchAnimEndCapsule is called.
    /// </summary>
    void showSwitchAnimCapsule() {
        TweenPosition tp;
        tp = TweenPosition.Begin(mGOPanelPk, 0.3f, new Vector3(-640, 0, 0));
        tp.method = UITweener.Method.EaseIn;
        tp.eventReceiver = null;
        tp.callWhenFinished = null;

        tp = TweenPosition.Begin(mGOPanelCapsule, 0.3f, new Vector3(0, 0, 0));
        tp.method = UITweener.Method.EaseIn;
        tp.eventReceiver = gameObject;
        tp.objTag = mGOPanelPk.name;
        tp.callWhenFinished = "switchAnimEndCapsule";
    }

	/// <summary>
	/// Lands on the award panel: hides the other panels and reopens mouseRight. mouseLeft stays
	/// cleared because no panel lies to the left.
	/// </summary>
	public void switchAnimEndAward(string t){
        mGOBtnArrowRight.SetActiveRecursively(true);
        mGOPanelPk.SetActiveRecursively(false);
        mGOPanelCapsule.SetActiveRecursively(false);
        mouseRight = true;
    }
	
	/// <summary>
	/// Lands on the middle panel, so both directions reopen; the right arrow again depends on there
	/// being three capsules.
	/// </summary>
	public void switchAnimEndPk(string t ){
        mGOBtnArrowLeft.SetActiveRecursively(true);
        mGOPanelAward.SetActiveRecursively(false);
        mGOPanelCapsule.SetActiveRecursively(false);
        mouseLeft = true;
        mouseRight = true;
        if (capsuleList == null || capsuleList.Count < 3)
        {
            mGOBtnArrowRight.SetActiveRecursively(false);
        }
        else { 
            mGOBtnArrowRight.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Lands on the capsule panel: only mouseLeft reopens, since no panel lies to the right.
    /// </summary>
    public void switchAnimEndCapsule(string t) {
        mGOBtnArrowRight.SetActiveRecursively(false);
        mGOPanelPk.SetActiveRecursively(false);
        mGOPanelAward.SetActiveRecursively(false);
        mGOPanelCapsule.SetActiveRecursively(true);
        mouseLeft = true;
    }

    /// <summary>
    /// Builds a firework alert from its prefab with a fixed icon, a congratulation text and a prize
    /// button, then shows it.
    /// </summary>
    void showAnimTest() {
        GameObject dia = Instantiate(Resources.Load("Prefab/NewUI2/AlertDialogFirework")) as GameObject;
        if (dia != null) {
            AlertDialog2 alertDialog = dia.GetComponent<AlertDialog2>();
            alertDialog.setIconAndContent("Little Bear-01", "恭喜您！得到奖品\n点击'我的奖品'查看发奖",
                "prize-button");
            alertDialog.setListener(null, null);
            ScenesManager2.showDialog(dia, true);
        }
    }

    /// <summary>
    /// Opens the main-page guide dialog when any of the eight MainPage steps still needs showing,
    /// then tries the login award either way.
    /// </summary>
    void showNewGuide() {
        if (NewGuide2.shouldShow("MainPage", "MainPage1") ||
            NewGuide2.shouldShow("MainPage", "MainPage2") ||
            NewGuide2.shouldShow("MainPage", "MainPage3") ||
            NewGuide2.shouldShow("MainPage", "MainPage4") ||
            NewGuide2.shouldShow("MainPage", "MainPage5") ||
            NewGuide2.shouldShow("MainPage", "MainPage6") ||
            NewGuide2.shouldShow("MainPage", "MainPage7") ||
            NewGuide2.shouldShow("MainPage", "MainPage8")) {
            GameObject dia = Util.LoadPrefab("Prefab/NewGuide2/MainPageGuide2");
            ScenesManager2.showDialog(dia, false);

        } else {
        }

        showLoginAward();
        

    }

    void showLoginAward()
    {
        // Runs only when login statistics are marked obtainable, the guide is not running and the
        // static one-shot is still set. The one-shot is cleared before any request, so a failed
        // fetch is not retried. Cached statistics are used when present; otherwise they are
        // fetched and cached first.
        if (UserLoginStatistics.isGet && !UserManager.isNewGuide() && isShowLoginAward)
        {
            isShowLoginAward = false;
            if (UserManager.getUserLoginStatistics() == null)
            {
                WeltelixAPI.User.getUserLoginStatistics(new RPC.Callback(
                    delegate(string res, System.Net.WebHeaderCollection headers)
                    {
                        if (res != null)
                        {
                            Debug.Log("updateUserLoginStatistics:" + res);
                            ResultTemplate<UserLoginStatistics> result = JsonUtil.DeserializeObject<ResultTemplate<UserLoginStatistics>>(res);
                            if (result != null)
                            {
                                if (result.code == 0)
                                {
                                    UserLoginStatistics userLoginStatistics = result.data;
                                    UserManager.setUserLoginStatistics(userLoginStatistics);
                                    List<LoginAward> info = UserManager.getLoginAward();
                                    // The conditions are checked again after the response,
                                    // including the static isGet read at that moment.
                                    if (info != null && info.Count > 0 && userLoginStatistics != null
                                        && userLoginStatistics.isContinue && UserLoginStatistics.isGet)
                                    {
                                        GameObject dia = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
                                        AlertDialogLoginAward mAlertDialogLoginAward = dia.GetComponent<AlertDialogLoginAward>();
                                        mAlertDialogLoginAward.setLoginAward(info);
                                        mAlertDialogLoginAward.setUserLoginStatistics(userLoginStatistics);
                                        mAlertDialogLoginAward.setTarget(null);
                                        ScenesManager2.showDialog(dia, true);
                                       

                                    }

                                }
                            }

                        }

                        
                    }));
            }
            else {
                List<LoginAward> info = UserManager.getLoginAward();
                UserLoginStatistics userLoginStatistics = UserManager.getUserLoginStatistics();
                if (info != null && info.Count > 0 && userLoginStatistics != null && userLoginStatistics.isContinue
                    && UserLoginStatistics.isGet)
                {
                    GameObject dia = Util.LoadPrefab("Prefab/NewUI2/AlertDialogLoginAward");
                    AlertDialogLoginAward mAlertDialogLoginAward = dia.GetComponent<AlertDialogLoginAward>();
                    mAlertDialogLoginAward.setLoginAward(info);
                    mAlertDialogLoginAward.setUserLoginStatistics(userLoginStatistics);
                    mAlertDialogLoginAward.setTarget(null);
                    ScenesManager2.showDialog(dia, true);
                }
            }
        }
    }

    /// <summary>
    /// Sends one draw for the capsule at capIndex behind a loading overlay. The success and error
    /// callbacks both release mClickCapsule and dismiss the overlay, so a failed call does not
    /// block later draws.
    /// </summary>
    void capsuleAward(int id, int price, int capIndex) {

        Debug.Log("capsuleAward:" + id);

        Loading2.show();
        WeltelixAPI.Play.capsuleAward(id, new RPC.Callback(
            delegate() {
                
            },
            delegate(string res, System.Net.WebHeaderCollection headers) {
                mClickCapsule = true;
                Loading2.dismiss();
                Debug.Log("capsuleAward:" + res);

                if (res != null && res.Length > 0)
                {
                    GetCapsuleAwardResult result = JsonUtil.DeserializeObject<GetCapsuleAwardResult>(res);
                    if (result != null)
                    {

                        if (result.code == 0 && result.data != null)
                        {
                            if (result.data.type != null)
                            {
                                int type = (int)result.data.type;
                                // A free draw spends a free try locally: with reserver0 3 and
                                // reserver1 1 the label shows 1 and reserver1 becomes 2. A paid
                                // draw subtracts the price from the cached balance0 instead.
                                if (result.data.isFree)
                                {
                                    int freeTimeCout = (int)capsuleList[capIndex].reserver0 - (int)capsuleList[capIndex].reserver1;
                                    capsuleList[capIndex].reserver1 = capsuleList[capIndex].reserver1 + 1;
                                    if (capIndex == 0)
                                    {
                                        NGUIUtil.setLblContent(mGOCapsuleFreelabel1, "今日免费次数：" + (freeTimeCout - 1));
                                    }
                                    if (capIndex == 1)
                                    {
                                        NGUIUtil.setLblContent(mGOCapsuleFreelabel2, "今日免费次数：" + (freeTimeCout - 1));
                                    }
                                    if (capIndex == 2)
                                    {
                                        NGUIUtil.setLblContent(mGOCapsuleFreelabel3, "今日免费次数：" + (freeTimeCout - 1));
                                    }
                                }
                                else
                                {
                                    Account account = UserManager.getAccount();
                                    long balance0 = account.balance0 == null ? 0 : (long)account.balance0;
                                    long balance1 = (long)balance0 - price;
                                    account.balance0 = balance1;
                                    NGUIUtil.setLblContent(mGOPanelCapsuleCoin, balance1 + "");
                                }

                                // Types 0 to 2 carry only an amount. Other types describe a toy,
                                // and a null toyLevel is passed as 0.
                                if (type == 0 || type == 1 || type == 2)
                                {
                                    showCapsultAward(type, (int)result.data.num, 0, null, null, 0);
                                }
                                else
                                {
                                    if (result.data.toyLevel == null || result.data.toyLevel == 0)
                                    {
                                        showCapsultAward(type, 0, 0, result.data.toyUrl, result.data.toyName, (long)result.data.toyType);
                                    }
                                    else
                                    {
                                        showCapsultAward(type, 0, (int)result.data.toyLevel, result.data.toyUrl, result.data.toyName, (long)result.data.toyType);
                                    }
                                }

                            }
                        }

                    }
                }
                
            },
            delegate(string msg) {
                mClickCapsule = true;
                Loading2.dismiss();
            },
            delegate() {
            }
            ));


    }

    /// <summary>
    /// Sets every field on the result dialog, including this object as its target, before showing
    /// it.
    /// </summary>
    void showCapsultAward(int type, int num, int toyLevel, string toyUrl, string toyName, long toyType) {

        Debug.Log("showCapsultAward " + type);

        GameObject dia = Util.LoadPrefab("Prefab/NewUI2/CapsuleAwardResult");
        if (dia != null) {

            CapsuleAwardResult capsuleAwardResult = dia.GetComponent<CapsuleAwardResult>();
            capsuleAwardResult.setNum(num);
            capsuleAwardResult.setType(type);
            capsuleAwardResult.setToyUrl(toyUrl);
            capsuleAwardResult.setToyName(toyName);
            capsuleAwardResult.setToyType(toyType);
            capsuleAwardResult.setToyLevel(toyLevel);
            capsuleAwardResult.setTarget(gameObject);

            ScenesManager2.showDialog(dia, true);
        }
    }

    /// <summary>
    /// Sends the experience change to the server. mIsCapsuleAward is cleared first so Update
    /// schedules no ticker step while the call is pending, and only a successful response sets it
    /// again. On success the stored level and exp are replaced by the server's values, the bar is
    /// redrawn, and a level-up dialog opens if levelUp is set. initCapsuleSound runs at once, not
    /// after the response.
    /// </summary>
    public void addExp(int exp) {
        Debug.Log("addExp:" + exp);
        mIsCapsuleAward = false;
        WeltelixAPI.User.changeUserExp(exp, new RPC.Callback(
                delegate() {
                },
                delegate(string ress, System.Net.WebHeaderCollection headerss) {
                    Debug.Log("changeUserExp: " + ress);
                    GetAddExpResult resultChange = JsonUtil.DeserializeObject<GetAddExpResult>(ress);
                    if (resultChange != null) {
                        if (resultChange.code == 0) {
                            Debug.Log("addUserExp: " + resultChange.data.level + " - " + resultChange.data.exp + " - "
                                + resultChange.data.levelUp);
                            bool isLevelEvent = (bool)resultChange.data.levelUp;
                            UserManager.setUserLevel((long)resultChange.data.level);
                            UserManager.setUserExp((long)resultChange.data.exp);
                            setUserLevelExp();
                            Debug.Log("addUserExp: " + resultChange.data.levelUp + " - " + resultChange.data.level + " - " + resultChange.data.exp);
                            if (isLevelEvent) {
                                AlertDialog2.showByPath("Prefab/NewUI2/LevelUpDialog");
                            }
                            mIsCapsuleAward = true;
                           
                        }

                    }

                },
                delegate(string msg) {
                },
                delegate() {
                }));
        initCapsuleSound();
    }

    /// <summary>
    /// Adds num to the cached balance1, treating null as 0 (null plus 30 gives 30), and redraws the
    /// label. No server call is made here.
    /// </summary>
    public void addGold(int num) {

        Debug.Log("addGold:" + num);
        Account account = UserManager.getAccount();
        long balance1 = account.balance1 == null ? 0 : (long)account.balance1;
        long balance = (long)balance1 + num;
        account.balance1 = balance;
        NGUIUtil.setLblContent(mGOLblJinbiCount, balance + "");
        initCapsuleSound();
    }

    /// <summary>
    /// Same as addGold, for balance0 and the capsule panel label.
    /// </summary>
    public void addZuanshi(int num) {
        Debug.Log("addZuanshi:" + num);
        Account account = UserManager.getAccount();
        long balance0 = account.balance0 == null ? 0 : (long)account.balance0;
        long balance = (long)balance0 + num;
        account.balance0 = balance;
        NGUIUtil.setLblContent(mGOPanelCapsuleCoin, balance + "");
  
        initCapsuleSound();
    }

    /// <summary>
    /// Only logs the id and resets the button sounds.
    /// </summary>
    public void addToy(int id) {
        Debug.Log("addToy:" + id);
        initCapsuleSound();
    }

    /// <summary>
    /// When sound effects are on, gives the three capsule buttons the capsuleclick clip and both
    /// arrows the menuout clip. With sound off, the clips are left as they are.
    /// </summary>
    void initCapsuleSound() {
        if (SettingMgr.getSoundEffect()) {
            AudioClip clip = Resources.Load("Audio/Music/capsuleclick") as AudioClip;

            UIButtonSound buttonSound1 = mGoSpriteCapsule1.GetComponent<UIButtonSound>();
            buttonSound1.audioClip = clip;
            UIButtonSound buttonSound2 = mGoSpriteCapsule2.GetComponent<UIButtonSound>();
            buttonSound2.audioClip = clip;
            UIButtonSound buttonSound3 = mGoSpriteCapsule3.GetComponent<UIButtonSound>();
            buttonSound3.audioClip = clip;

            AudioClip clip2 = Resources.Load("Audio/Music/menuout") as AudioClip;
            UIButtonSound buttonSound4 = mGOBtnArrowLeft.GetComponent<UIButtonSound>();
            buttonSound4.audioClip = clip2;
            UIButtonSound buttonSound5 = mGOBtnArrowRight.GetComponent<UIButtonSound>();
            buttonSound5.audioClip = clip2;
        }
    }

    /// <summary>
    /// Starts the ticker. If entries are cached, one is shown now. Otherwise the ticker widgets are
    /// hidden behind the title and entries are fetched. If the fetch succeeds with more than one
    /// entry, they are cached and mIsCapsuleAward is set, so the first entry appears after Update's
    /// 15 second wait.
    /// </summary>
    public void capsuleShowAward() {
        
        if (capsuleShows != null) {
            initTitleCapsule();
            Debug.Log("capsuleShowAward not null...");
        } else {
            Debug.Log("capsuleShowAward null...");
            mGOCapsuleShowSprite.SetActiveRecursively(false);
            mGOCapsuleShowIcon.SetActiveRecursively(false);
            mGOCapsuleShowList.SetActiveRecursively(false);
            mGOCapsuleShowName.SetActiveRecursively(false);
            if (mGOPanelCapsuleTitle != null) {
                mGOPanelCapsuleTitle.SetActiveRecursively(true);
            }

            WeltelixAPI.Play.capsuleShowAward(new RPC.Callback(
                delegate() {
                },
                delegate(string res, System.Net.WebHeaderCollection headers) {
                    Debug.Log("capsuleShowAward:" + res);
                    if (res != null && res.Length > 0) {
                        ResultTemplate<List<CapsuleShow>> result = JsonUtil.DeserializeObject<ResultTemplate<List<CapsuleShow>>>(res);
                        if (result != null) {
                            if (result.code == 0) {
                                List<CapsuleShow> data = result.data;
                                if (data != null && data.Count > 1)
                                {
                                    capsuleShows = data;
                                    mIsCapsuleAward = true;                               
                                }
                                else {
                                    // With too few entries, the title placeholder stays in place.
                                    mGOPanelCapsuleTitle.SetActiveRecursively(true);
                                    mGOCapsuleShowList.SetActiveRecursively(false);
                                }
                            }
                        }
                    }
                },
                null,
                null));
        }

    }

    /// <summary>
    /// Waits the given number of seconds, then shows the next entry. initTitleCapsule sets
    /// mIsCapsuleAward again, which makes Update start the next wait.
    /// </summary>
    public IEnumerator updateCapsuleShowYield(float time)
    {
        yield return new WaitForSeconds(time);
        initTitleCapsule();
    }

    /// <summary>
    /// Shows one random entry, or restores the title placeholder when there is none.
    /// </summary>
    void initTitleCapsule()
    {
        CapsuleShow capsuleShow = getRandomCapsuleShow();
        if (capsuleShow != null)
        {
            if (mGOPanelCapsuleTitle != null)
            {
                // The title is destroyed, not hidden. Unity's null check is then true for the
                // destroyed object, so later code that tests it skips it.
                Destroy(mGOPanelCapsuleTitle);
            }

            mGOCapsuleShowList.SetActiveRecursively(true);
            // NGUI colour markup shows the user name in white, with the capsule name on the next
            // line.
            string name = "[FFFFFF]" + capsuleShow.userName + "[-]\n扭到了" + capsuleShow.name;
            NGUIUtil.setLblContent(mGOCapsuleShowName, name);
            mGOCapsuleShowName.SetActiveRecursively(true);
            // Types 0 to 2 use built-in sprites and type 3 loads a texture from config
            // asynchronously. Any other type keeps the icon state the previous entry left.
            if (capsuleShow.type == 0)
            {
                mGOCapsuleShowIcon.SetActiveRecursively(false);
                mGOCapsuleShowSprite.SetActiveRecursively(true);
                NGUIUtil.setSpriteContent(mGOCapsuleShowSprite, "niudan_zuanshi");
            }
            if (capsuleShow.type == 1)
            {
                mGOCapsuleShowIcon.SetActiveRecursively(false);
                mGOCapsuleShowSprite.SetActiveRecursively(true);
                NGUIUtil.setSpriteContent(mGOCapsuleShowSprite, "niudan_jinbi");
            }
            if (capsuleShow.type == 2)
            {
                mGOCapsuleShowIcon.SetActiveRecursively(false);
                mGOCapsuleShowSprite.SetActiveRecursively(true);
                NGUIUtil.setSpriteContent(mGOCapsuleShowSprite, "niudan_jingyan");
            }
            if (capsuleShow.type == 3)
            {
                mGOCapsuleShowSprite.SetActiveRecursively(false);
                mGOCapsuleShowIcon.SetActiveRecursively(true);
                ImageCache.get(gameObject, capsuleShow.config, delegate(Texture2D tt, object obj) {
                    NGUIUtil.setTextureContent(mGOCapsuleShowIcon, tt);
                });
            }

            mIsCapsuleAward = true;

        }
        else {
            mGOCapsuleShowSprite.SetActiveRecursively(false);
            mGOCapsuleShowIcon.SetActiveRecursively(false);
            mGOCapsuleShowList.SetActiveRecursively(false);
            mGOCapsuleShowName.SetActiveRecursively(false);
            if (mGOPanelCapsuleTitle != null)
            {
                mGOPanelCapsuleTitle.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Returns null unless there are at least two entries. Next excludes its upper bound, so with 5
    /// entries the index is 0 to 4, and the same entry can be picked twice in a row.
    /// </summary>
    CapsuleShow getRandomCapsuleShow() {


        if (capsuleShows != null && capsuleShows.Count > 1)
        {
            System.Random r = new System.Random();
            int index = r.Next(0, capsuleShows.Count);
            return capsuleShows[index];
        }
        else {
            return null;
        }
    }
}
