/*
 * Drives a menu screen that leads to the silver, gold, PK, big-reward and show-off lists. It also
 * keeps the silver button's sprite in line with whether the server says a silver reward can be
 * claimed. OnStart asks the server for that flag, announces any pending unlock and may open a
 * first-run guide. OnUpdate asks again after the app was paused and swaps the silver button
 * between the toy-machine sprites and the gift sprites. Server callbacks and click handlers talk
 * to the per-frame code only through the mCanGetSilverBack and mUpdate flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Constants;
using System.Net;

public class ChooseMachine : ScenesBase
{
    /// <summary>
    /// Holds the unlock record last read from UserManager; InitUnlocked reloads it on every start
    /// and then hands null to UserManager.setUnlocked.
    /// </summary>
    private static Unlocked mUnlocked;

    // ---- buttons ----
    public GameObject mBtnPK;
    public GameObject mBtnSilver;

    // 91 forum
    public GameObject mBtnForum91;

    /// <summary>
    /// mUpdate asks OnUpdate for one sprite refresh; it stays true, and the refresh is retried each
    /// frame, until the play info has a status.
    /// </summary>
    private Boolean mUpdate = true, mUnlockedFlag = true;
    /// <summary>
    /// Becomes true only when the server answers code 0 to canGetSilverBack, and false once
    /// toSilverMachine sends the claim request.
    /// </summary>
    private Boolean mCanGetSilverBack = false;
    /// <summary>
    /// Set by onOnlineCountResponse and cleared by toPK.
    /// </summary>
    private Boolean mPk = false;
    // 判断是否刚从后台回来游戏,是的话就判断甜品机是否可领取
    private Boolean mApplicationPaused = false;

    public void ShowToast(String toast)
    {
        ScenesBase.showToast(toast, "xiaoxiong");
    }
    public override void OnStart()
    {
        base.OnStart();

        // A true flag from an earlier reply survives, so no second query is sent on restart.
        if (!mCanGetSilverBack)
        {
            canGetSilverBack();
        }

        InitUnlocked();
        UserManager.updateUserInfo();
        UserManager.updateAccount(null);

        mBtnForum91.SetActiveRecursively(false);
        mBtnPK.SetActiveRecursively(true);

        firstGuide();
        // Forces the first OnUpdate to set the silver sprites.
        mUpdate = true;
    }

    public void OnApplicationPause()
    {
        // Only records the pause; the server query itself runs in the next OnUpdate.
        mApplicationPaused = true;
    }

    public void canGetSilverBack()
    {
        //获取甜品机是否可领取标志
        WeltelixAPI.SilverBack.canGetSilverBack(new RPC.Callback(
            delegate(String res, WebHeaderCollection header)
            {
                // A null response, an unparsable result or any code other than 0 leaves the flag
                // unchanged. The reply can arrive at any later frame, so mUpdate is raised to make
                // OnUpdate repaint the button.
                if (res == null)
                {
                }
                else
                {
                    Result rs = JsonUtil.DeserializeObject<Result>(res);

                    if (rs == null)
                    {

                    }
                    else if (rs.code != null && (int)rs.code == 0)
                    {
                        mCanGetSilverBack = true;
                        mUpdate = true;
                    }
                }
            }));
    }

    public override void OnUpdate()
    {
        // Clearing the flag right after the query keeps it to one request per pause.
        if (mApplicationPaused == true)
        {
            canGetSilverBack();
            mApplicationPaused = false;
        }

        PlayInfo che = UserManager.getPlayInfo();
        // With no play info yet nothing happens this frame and mUpdate stays set, so the check
        // repeats next frame.
        if (mUpdate && mBtnPK != null
                && che != null)
        {
            if (che.status != null)
            {
                mBtnPK.SetActiveRecursively(true);
                mBtnForum91.SetActiveRecursively(false);

                String silver = "silver_toy_machine_1";
                String silverClicked = "silver_toy_machine_2";

                // The gift pair replaces the toy-machine pair only while a reward is claimable.
                if (mCanGetSilverBack)
                {
                    silver = "silver_gift1";
                    silverClicked = "silver_gift2";
                }
                NGUIUtil.setSpriteContent(mBtnSilver, silver);
                NGUIUtil.setClickedIcon(mBtnSilver, silverClicked);

                mUpdate = false;
            }
        }

        // Runs every frame whatever mUpdate is, and repaints only when the current sprite belongs
        // to neither name of the expected pair. For example, if the flag is true and the sprite is
        // "silver_toy_machine_2", the gift pair is set. Checking both the normal and the clicked
        // name avoids resetting a button that shows its pressed sprite.
        if (mCanGetSilverBack && !NGUIUtil.getSprtName(mBtnSilver).Equals("silver_gift1") && !NGUIUtil.getSprtName(mBtnSilver).Equals("silver_gift2"))
        {
            String silver = "silver_gift1";
            String silverClicked = "silver_gift2";
            NGUIUtil.setSpriteContent(mBtnSilver, silver);
            NGUIUtil.setClickedIcon(mBtnSilver, silverClicked);
        }else if (!mCanGetSilverBack && !NGUIUtil.getSprtName(mBtnSilver).Equals("silver_toy_machine_1") && !NGUIUtil.getSprtName(mBtnSilver).Equals("silver_toy_machine_2")) {
            String silver = "silver_toy_machine_1";
            String silverClicked = "silver_toy_machine_2";
            NGUIUtil.setSpriteContent(mBtnSilver, silver);
            NGUIUtil.setClickedIcon(mBtnSilver, silverClicked);
        }
    }
    //进入银币机展示页面
    public void toSilverMachine()
    {
        // While a reward is claimable the click claims it; otherwise it opens the silver level
        // list.
        if (mCanGetSilverBack)
        {
            WeltelixAPI.SilverBack.getSilverBack(new RPC.Callback(
            delegate(String res, WebHeaderCollection header)
            {
                if (res == null)
                {
                }
                else
                {
                    Result rs = JsonUtil.DeserializeObject<Result>(res);

                    if (rs == null)
                    {

                    }
                    else
                    {
                        if (rs.code != null)
                        {
                            // Code 0 refreshes the account and shows a success toast, and code 1
                            // returns silently. Codes 5000 and 5001, any other code and a missing
                            // code all fall through to show the server's msg.
                            switch ((int)rs.code)
                            {
                                case 5000:
                                    break;
                                case 5001:
                                    break;
                                case 0:
                                    UserManager.updateAccount(null);
                                    ScenesBase.showToast("bingo！30银币到账，快去疯狂夹娃娃吧～", "xiaoxiong");
                                    return;
                                case 1:
                                    return;
                            }
                        }

                        ScenesBase.showToast(rs.msg, "xiaoxiong_2");
                    }
                }
            }));
            // Cleared right after sending, not in the callback, so the button goes back to the
            // toy-machine sprites even if the claim fails.
            mCanGetSilverBack = false;
            mUpdate = true;
        }
        else
        {
			// The silver type is written to both LevelManager and NewStyleLevelList, whereas the
			// gold path sets only NewStyleLevelList and its finished flag.
			LevelManager.LEVEL_TYPE = LevelType.SILVER;
	        ScenesBase.showContentWithName("Prefab/NewUI/NewStyleLevelList", false);
	        NewStyleLevelList.LevelType = LevelType.SILVER;
        }
    }

    public void toGoldMachine()
    {
        ScenesBase.showContentWithName("Prefab/NewUI/NewStyleLevelList", false);
        NewStyleLevelList.LevelType = LevelType.GOLD;
        NewStyleLevelList.mShowFinished = false;
    }

    public void toPK()
    {
        // The socket listener is set up first; the PK list opens only when PKManager already holds
        // a catcher list.
        registPKListener();
        if (PKManager.getPKCatchers() != null)
        {
            ScenesBase.showContentWithName("Prefab/NewUI/NewPKList", false);
            if (mPk)
            {
                mPk = false;
            }
        }
    }

    public void toBigRewardMachineList()
    {
        ScenesBase.showContentWithName("Prefab/NewUI/BigRewardMachineList", false);
    }

    public void toShareReward()
    {
        // Null or empty responses do nothing. The show-off screen opens only on code 0 with a
        // non-empty data list; any other parsed reply shows the same empty-list toast.
        WeltelixAPI.PropShop.getShowOffList(0, 30, new RPC.Callback(
            null, delegate(String res, WebHeaderCollection headers)
            {
                if (res == null)
                {
                }
                else if (res.Length > 0)
                {
                    ResultTemplate<List<GoodItem>> rs = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);

                    if (rs != null && rs.code != null && (int)rs.code == 0 && rs.data != null)
                    {
                        if (rs.data.Count > 0)
                        {
                            ScenesBase.showContentWithName("Prefab/NewUI/ShowRewardList", false);
                        }
                        else
                        {
                            ScenesBase.showToast("暂无晒奖信息", "xiaoxiong_2");
                        }
                    }
                    else
                    {
                        ScenesBase.showToast("暂无晒奖信息", "xiaoxiong_2");
                    }
                }
            }, null, null));
    }

    public override bool setupBtnHelp(GameObject btn)
    {
        // Each setup override shows or hides its button and returns true: help, setup, home logo,
        // both bottom objects and the marquee are shown, while my-toy, home and top title are
        // hidden.
        btn.SetActiveRecursively(true);

        return true;
    }

    public override bool setupBtnSetup(GameObject btn)
    {
        btn.SetActiveRecursively(true);

        return true;
    }

    public override bool setupBtnMyToy(GameObject btn)
    {
        btn.SetActiveRecursively(false);
        return true;
    }

    public override bool setupBtnHome(GameObject btn)
    {
        btn.SetActiveRecursively(false);
        return true;
    }

    public override bool onBtnMyToyClick(GameObject btn)
    {
		ScenesBase.showContentWithName("Prefab/NewUI/MyToyAndAward", false);
        return true;
    }

    public override bool onBtnHomeClick(GameObject btn)
    {
        ScenesBase.showContentWithName(ScenesManager.home, false);
        return true;
    }

    public override bool setupTopTitle(GameObject btn)
    {
        btn.SetActiveRecursively(false);
        return true;
    }

    public override bool setupHomeLogo(GameObject btn)
    {
        btn.SetActiveRecursively(true);
        return true;
    }

    public override bool setupBottom(GameObject btn, GameObject btn2)
    {
        btn.SetActiveRecursively(true);
        btn2.SetActiveRecursively(true);
        return true;
    }

    public override bool setupPaomadeng(GameObject btn)
    {
        btn.SetActiveRecursively(true);
        return true;
    }

    public override UITweener doShowTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
    {
        // The bottom panel is activated and its show clip played before the base animation runs; a
        // missing panel or Animation component is skipped.
        if (bottom != null)
        {
            bottom.SetActiveRecursively(true);

            Animation an = bottom.GetComponent<Animation>();

            if (an != null)
            {
                an.Play("AccountInfoPanel-Show");
            }
        }

        return base.doShowTitleAnimation(top, marquee, bottom);
    }

    public override UITweener doHideTitleAnimation(GameObject top, GameObject marquee, GameObject bottom)
    {
        if (bottom != null)
        {
            // Activated even when hiding so the hide clip can play on an active object.
            bottom.SetActiveRecursively(true);

            Animation an = bottom.GetComponent<Animation>();

            if (an != null)
            {
                an.Play("AccountInfoPanel-Hide");
            }
        }

        return base.doHideTitleAnimation(top, marquee, bottom);
    }

    public void InitUnlocked()
    {
        mUnlocked = UserManager.getUnlocked();

        String s = mUnlocked == null ? String.Empty : mUnlocked.toString();

        if (mUnlocked != null)
        {
            // The PK guide appears only while the static Unlocked.unlockFlag is set and then
            // clears it; a gold unlock always shows its toast, and other types show nothing.
            if (mUnlocked.type.Value == Unlocked.TYPE_PK)
            {
                if (Unlocked.unlockFlag == true)
                {
                    SettingMgr.guide("main_page", delegate(String guide)
                    {
                        ShowToastAndParticleYanhua(gameObject, guide);
                    });

                    Unlocked.unlockFlag = false;
                }
            }
            else if (mUnlocked.type.Value == Unlocked.TYPE_GOLD)
            {
                ShowToastAndParticleYanhua(gameObject, "恭喜！有新的金币娃娃机解锁了，赶快去夹吧~");
            }
        }

        // Cleared whatever the type, including when no record was found.
        UserManager.setUnlocked(null);
    }

    public void ShowToastAndParticleYanhua(GameObject camera, String hint)
    {
        ScenesManager.showToast(camera, hint, 4, new Vector3(0, 232.8671f, -200), "xiaoxiong");

        GameObject yanhua = Util.LoadPrefab("Prefab/NewUI/YanhuaPanel");
        // Parenting first and then resetting the local transform puts the effect at the parent's
        // origin with unit scale.
        yanhua.transform.parent = camera.transform;
        yanhua.transform.localPosition = new Vector3(0, 0, 0);
        yanhua.transform.localScale = new Vector3(1, 1, 1);

        Yanhua yh = yanhua.GetComponent<Yanhua>();

        yh.start();

        // The effect object is removed 5 seconds after it starts.
        Destroy(yanhua, 5f);
    }

    public void to91Forum()
    {
    }

    //判读用户判读是否为第一次进入
    private void firstGuide()
    {
        // The guide prefab is created and handed to ScenesManager only for a new user.
        if (UserManager.isNewGuide())
        {
            GameObject instance = Instantiate(Resources.Load("Prefab/NewUI/NewGuide/HomeGuide")) as GameObject;
            ScenesManager.switchDialogItem(instance);
        }
    }

    public void registPKListener()
    {
        SysConfig conf = PKManager.getSysConfig();

        // Without a config nothing is sent; the listener and the online-count request both depend
        // on a successful connect.
        if (conf != null)
        {
            Client client = Client.getClient();

            if (client.connect(conf.ip, conf.port))
            {
                Client.registListener("newPkListKey", gameObject, this);

                Debug.Log("$########################## connect success");
                Debug.Log("new pk list key port:" + conf.port + " - ip:" + conf.ip);

                RequestOnlineCount onlineCountRequest = new RequestOnlineCount();
                Client.sendMsg(onlineCountRequest);
            }
        }
    }

    public void onOnlineCountResponse(OnlineCountResponse resp)
    {
        long goldCount = resp.GoldCount;
        long silverCount = resp.SilverCount;
        Debug.Log("$onOnlineCountResponse : goldCount :" + goldCount + ", silverCount:" + silverCount);

        List<NewPkCatcher> ncs = PKManager.getPKCatchers();
        // mPk is set even when there is no catcher list.
        mPk = true;
        if (ncs == null)
        {
            return;
        }
        // Type 0 catchers get the silver count and type 1 catchers the gold count; any other type
        // keeps its value. For example, GoldCount 12 and SilverCount 40 set a type 0 catcher's
        // online to 40. The updated list is then written back.
        foreach (NewPkCatcher nc in ncs)
        {
            if (nc.type == 0)
            {
                nc.online = silverCount;
            }

            if (nc.type == 1)
            {
                nc.online = goldCount;
            }
        }
        PKManager.setPKCatchers(ncs);
    }

    void OnDestroy()
    {
    }
}
