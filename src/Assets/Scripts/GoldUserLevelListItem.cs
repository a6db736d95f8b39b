/*
 * Renders and handles one entry in a list of gold-prize machine levels. setupTopPanel parses the
 * level's JSON config for a minimum level and an auth type, then picks the button sprites from the
 * lock, reward and fold states and loads the icon. OnStart sets the address and phone flags from
 * cached user data, or fetches that data asynchronously so the callbacks can set them later.
 * BtnClicked reads those flags and, depending on state, expands the item, offers a paid unlock,
 * opens the prize exchange or enters the machine through the loading scene. hideEnd and
 * showMoreEnd redraw the panel whenever the fold state changes.
 */
using System;
using UnityEngine;
using System.Net;
using System.Text.RegularExpressions;

public class GoldUserLevelListItem : UserLevelListItem {
	public GameObject mGOLblTitle;
	public GameObject mGOLblVip;
	public GameObject mGOBtn;
	public GameObject mGOImgIcon;
	
	/// <summary>
	/// Both flags are only ever set to true, either in OnStart or in the fetch callbacks, and
	/// BtnClicked reads them. A click that lands before a fetch returns still sees false.
	/// </summary>
	private bool isUserAddr;
	private bool isPhoneNum;
	
    /// <summary>
    /// Later checks overwrite earlier sprite choices, so fold beats reward, which beats lock.
    /// Example: minLevel 3, user level 1 and no createDate gives start_lock, but if canGetReward is
    /// true the duijiang sprites replace it.
    /// </summary>
    protected override void setupTopPanel() 
	{
		NGUIUtil.setLblContent(mGOLblTitle, mLevel.name);
		// With no config, the level number serves as the minimum; with a config whose minLevel is
		// missing, the minimum becomes 0.
		int minLevel = mUserLevel.levelNum.Value;
		string vipString = "全员开放";
		if(mLevel.config != null && mLevel.config.Length > 0)
		{
			LevelConfig config = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
			minLevel = (config.minLevel == null)?0:(int)config.minLevel;
			
			if(config.authType != null)
			{
				// Only authType 1 switches the label to the members-only text; every other value
				// keeps the open-to-all text.
				vipString = (int)config.authType == 1?"会员专享":vipString;
			}
		}
		NGUIUtil.setLblContent(mGOLblVip, vipString);
		String spriteBack = "start1";
		String spriteBackPressed = "start2";
		int levels = UserManager.getUser().level;
		if(minLevel > levels)
		{
			// A positive createDate marks a level already unlocked, as the unlock callback in
			// BtnClicked sets it, so the lock sprite is skipped.
			if(mUserLevel.createDate == null || mUserLevel.createDate.Value <= 0)
			{
				spriteBack = "start_lock";
				spriteBackPressed = "start_lock";
			}
		}
		if(mUserLevel.canGetReward(minLevel))
		{
			inMachine = false;
			spriteBack = "duijiang1";
			spriteBackPressed = "duijiang2";
		}
		if(IsFolded)
		{
			spriteBack = "fold_normal";
			spriteBackPressed = "fold_down";
		}

		NGUIUtil.setSpriteContent(mGOBtn.transform.GetChild(0).gameObject, spriteBack);
		NGUIUtil.setClickedIcon(mGOBtn, spriteBackPressed);
		
        // The texture arrives in a callback, so the icon may appear after this method has
        // returned.
        ImageCache.get(gameObject, mLevel.iconUrl, (Texture2D txtr, System.Object tag) =>
        {
        	NGUIUtil.setTextureContent(mGOImgIcon, txtr);
        });
        
		// The whole button tree is hidden while inMachine is true.
		mGOBtn.SetActiveRecursively(!inMachine);
    }
    
    public override void OnStart () 
	{
		UserDetail userdetail = UserManager.getUserDetail();
		if(userdetail != null && userdetail.addr != null && userdetail.addr.Length > 0)
		{
			isUserAddr = true;
		}
		else
			getUserdetail();
		
		string phoneNum = UserManager.getUser().phoneNum;
		if(phoneNum != null && phoneNum.Length > 0)
		{
			isPhoneNum = true;
		}
		else
			getPhoneNum();
	}
	
	/// <summary>
	/// Stores this level in static fields on LoadingScene and MyToyStorage before switching, naming
	/// CatcherLevelGold as the scene to load next.
	/// </summary>
	public void toMachine()
	{
                LoadingScene.nextScene = "CatcherLevelGold";
                LoadingScene.PrepareNext = true;
                LoadingScene.rewardItemName = gameObject.name;
                LoadingScene.userlevel = mUserLevel;
                
                MyToyStorage.userLevel = mUserLevel;
                MyToyStorage.level = LevelManager.GetLevel((int)mUserLevel.levelType,(int)mUserLevel.levelNum);
                
                SceneManager.GoToScene("LoadingScene");
	}
	
	/// <summary>
	/// Checks run in a fixed order: fold, then level lock, then reward claim, then member gate. The
	/// first check that applies returns or acts.
	/// </summary>
	public void BtnClicked()
	{
		if(IsFolded)
		{
			mAutoSizeBG.showMore();
			return;
		}
		int levels = UserManager.getUser().level;
		LevelConfig config = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
		int minLevel = (config == null || config.minLevel == null)?0:(int)config.minLevel;
		// The prompt shows minLevel+1 as the required level, so a minLevel of 4 reads as level 5.
		if(levels < minLevel && (mUserLevel.createDate == null || mUserLevel.createDate.Value <= 0))
		{
			AlertDialog.alert("这个机器要求"+(minLevel+1)+"级才可以玩，您也可以花"+config.unlockCost + "金币来解锁",
			"btn_unlock","btn_unlock2", ()=>
			{
				// When the server returns code 0, createDate is set to the current milliseconds so
				// the lock check above passes next time. The level list is refreshed, unlockCost
				// is subtracted from the local gold balance and the account is updated. Any other
				// code shows the not-enough-gold toast, and an empty response does nothing.
				WeltelixAPI.Play.unlockLevel((int)mUserLevel.levelType, 
					(int)mUserLevel.levelNum, 
					new RPC.Callback((string res, WebHeaderCollection headers) =>
				{
					if(res != null && res.Length >0)
					{
						Result result = JsonUtil.DeserializeObject<Result>(res);
						if(result != null && result.code != null && (int)result.code == 0)
						{
							mUserLevel.createDate = Util.getCurrentTimeInMilliseconds();
							LevelManager.updateUserLevel(null);
							LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
							UserManager.addGoldBalance(-config.unlockCost);
							UserManager.updateAccount(null);
							ScenesManager.showToast("恭喜您解锁成功", "xiaoxiong");
						}
						else
						{
                                                ScenesManager.showToast("金币不够未解锁","xiaoxiong_2");
						}
					}
				}));
			}, ()=>
			{});
			return;
		}
		
		if(mUserLevel.canGetReward((int)mUserLevel.levelNum))
		{
			// Claiming a prize needs both a phone number and an address; otherwise the user is
			// sent to the profile with a toast.
			if(!isPhoneNum || !isUserAddr)
			{
				ScenesManager.showToast(GameObject.Find("MachineToastCamera")
					, "先去个人资料里补充手机号和领奖信息才行哦", 3, new Vector3(0,0,0),"xiaoxiong_2");
				return ;
			}
			showExchangeDialog();
		}
		else
		{
			User user = UserManager.getUser();
			// Members-only machines require getUserVip above 0. Otherwise onShowVipMsg is
			// broadcast so listeners can show the upgrade prompt.
			if(config.authType != null && (int)config.authType == 1)
			{
				if(UserManager.getUserVip() <= 0)
				{
					ScenesManager.showToast("这个机器为会员专享，您需要升级为会员才能够玩哦～", "xiaoxiong_2");					
					NGUITools.Broadcast("onShowVipMsg");
					return;
				}
			}
			toMachine();		
		}
	}
	
	/// <summary>
	/// Reloads mLevel when it or its good id is missing, then fetches the good's details. Its
	/// config.types is split on commas, so "a,b" gives two types. Without an mLevelCatcher a new
	/// exchange dialog receives the types, image and level; otherwise the catcher shows its own
	/// reward dialog.
	/// </summary>
	public void showExchangeDialog()
	{
		if(mLevel == null || mLevel.good == null)
			mLevel = LevelManager.GetLevel((int)mUserLevel.levelType, (int)mUserLevel.levelNum);
		WeltelixAPI.PropShop.getPropShopDetail((int)mLevel.good, new RPC.Callback((string res, WebHeaderCollection headers)=>
		{
			if(res != null && res.Length > 0)
			{
				ResultTemplate<GoodItem> resultTemplate = JsonUtil.DeserializeObject<ResultTemplate<GoodItem>>(res);
				if(resultTemplate != null && resultTemplate.code != null && (int)resultTemplate.code == 0
					&& resultTemplate.data != null && resultTemplate.data.config != null)
				{
					GoodItem good = resultTemplate.data;
					GoodItemConfig config = JsonUtil.DeserializeObject<GoodItemConfig>(good.config);
					if(config.types != null && config.types.Length > 0)
					{
						string[] types = config.types.Split(',');
						if(types != null && types.Length > 0)
						{
							if(mLevelCatcher == null)
							{
								GameObject obj = GameObject.Instantiate(Resources.Load("Prefab/NewUI/UserExchangeDialog")) as GameObject;
								obj.name = "UserExchangeDialog";
								if(obj != null)
								{
									UserExchangeDialog eDialog = obj.GetComponent<UserExchangeDialog>();
									if(eDialog != null)
									{
										LevelConfig levelConfig = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
										if(levelConfig != null)
										{
											eDialog.types = types;
											eDialog.imgUrl = good.descUrl;
											eDialog.level = mLevel;
											eDialog.userLevel = mUserLevel;
											ScenesManager.switchDialogItem(obj);
										}
									}
								}
							}
							else
							{
								mLevelCatcher.ShowRewardDialog();
							}
							
						}
					}
				}
			}
		}));
	}
	
	private void exchangeReward()
	{
		// A successful finishLevel refreshes the levels and raises the user's playable machine
		// level by exactly one before playing the success animation.
		WeltelixAPI.Play.finishLevel((int)mUserLevel.levelType, (int)mUserLevel.levelNum, "无", new RPC.Callback((string res, WebHeaderCollection headers)=>
		{
			if(res != null)
			{
				FinishLevelResult result = JsonUtil.DeserializeObject<FinishLevelResult>(res);
				if(result != null && result.code != null && (int)result.code == 0)
				{
					LevelManager.updateUserLevel(null);
					//增加玩家可以使用的机器级别：User.level
					UserManager.updateUserLevel(UserManager.getUser().level+1);
					LevelUPAnim.show(GameObject.Find("MachineToastCamera"), new Vector3(0, 460, 0),
					"在“已完成的奖品”中查看奖品的详细情况！", "duihuanchenggong", null);
					if(mLevelCatcher != null)
					{
						mLevelCatcher.CloseToysPanel();
					}
					
				}
				else
				{
					ScenesManager.showToast(GameObject.Find("MachineToastCamera")
					, "兑换失败~", 3, new Vector3(0,0,0),"xiaoxiong_2");		
				}
			}
		}));
	}
    public override void OnUpdate() 
	{
    }
    /// <summary>
    /// Opens an info dialog, but only when the prefab, its MachineInfo component and the parsed
    /// level config all exist.
    /// </summary>
    public void showGoldMachineInfo()
    {
        GameObject go = GameObject.Instantiate(Resources.Load("Prefab/NewUI/MachineInfo")) as GameObject;
        if (go != null)
        {
            MachineInfo info = go.GetComponent<MachineInfo>();
            if (info != null)
            {
                LevelConfig config = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
                if (config != null)
                {
                    info.imgUrl = config.descUrl;
                    ScenesManager.switchDialogItem(go);
                }
            }
        }
    }
    /// <summary>
    /// Folding changes which sprite applies, so both fold transitions redraw the panel.
    /// </summary>
    public override void hideEnd() {
        setupTopPanel();
    }
    public override void showMoreEnd() {
        setupTopPanel();
    }

    public void getUserdetail()
    {
        // Sets the address flag and caches the detail only when both name and address are
        // non-empty. A failed or empty response leaves the flag false.
        WeltelixAPI.User.getUserDetail(new RPC.Callback(null, (string res, WebHeaderCollection headers) =>
        {
            Debug.Log("getUserDetail:"+res);
            if (res != null && res.Length > 0)
            {
                ResultTemplate<UserDetail> result = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
                if (result != null && result.code != null && result.code == 0)
                {
                    UserDetail detail = result.data;
                    if ((detail != null) && (detail != null) && detail.name != null && detail.name.Length > 0 && detail.addr != null && detail.addr.Length > 0)
                    {
                        isUserAddr = true;
                        UserManager.setUserDetail(detail);
                    }
                }
            }
        }, null, null));
    }
	//获取用户手机号码
	public void getPhoneNum(){
		// A phone number is stored on the cached user and the flag is set only when it passes
		// isPhone.
		WeltelixAPI.User.getPhoneNum(new RPC.Callback(null, (string res, WebHeaderCollection headers) =>{

			Debug.Log("getPhoneNum:"+res);

			if (res != null && res.Length > 0) {
				GetPhoneNumResult result = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
				if (result != null && result.code != null && result.code == 0) {
					GetPhoneNumResult.PhoneNum phoneNums = result.data;
					if ((phoneNums != null) && (!string.IsNullOrEmpty(phoneNums.phone)) && isPhone(phoneNums.phone)) {
						UserManager.getUser().phoneNum = phoneNums.phone;
						isPhoneNum = true;
					}
				}
			}
		}, null, null));
	}	
	/// <summary>
	/// Accepts exactly 11 digits that begin with 1 followed by a digit from 3 to 9. A 10-digit
	/// string, or one whose second digit is 2, fails.
	/// </summary>
	public bool isPhone(string str) {   
		if (str == null ||str.Length == 0){   
			return false;   
		}   
		return Regex.IsMatch(str, @"^1[3-9][0-9]{9}$");    
	}
}
