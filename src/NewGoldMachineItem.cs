/*
 * Drives one gold-machine entry. After setLevel supplies a level and the user's record for it,
 * OnUpdate fills in the title, the required-level label and the icon, and decides whether the lock
 * sprite shows. A click either opens the gold catcher scene through the loading scene or, when
 * locked, offers an unlock paid in gold. A confirmed unlock calls the server. On success it
 * rotates the content panel, and when that ends the lock shakes, then after half a second it is
 * hidden and a particle burst plays.
 */
using System;
using System.Collections;
using UnityEngine;
using JsonFx.Json;
using System.Net;

public class GoldMachineItem : ScenesBase {
	
	private Level mLevel;
	private UserLevel mUserLevel;
	
	/// <summary>
	/// Lets OnUpdate fill the view only once; it stays true until a level is set, so a level
	/// assigned later is still shown.
	/// </summary>
	private bool mUpdate = true;
	private bool mLocked = false;
	
	public GameObject mGOLblTitle;
	public GameObject mGOLblLvl;
	public GameObject mGOTxtrImg;		
	public GameObject mGOSprtLock;
	public GameObject mGOPanelContent;
	public GameObject mGOBoom;

    public Level level
    {
        get
        {
            return mLevel;
        }
        set
        {
            mLevel = value;
        }
    }

    public UserLevel userLevel
    {
        get
        {
            return mUserLevel;
        }
        set
        {
            mUserLevel = value;
        }
    }
	
	public void setLevel(Level level, UserLevel ulevel) {		
		mLevel = level;
		mUserLevel = ulevel;
	}
    
	/// <summary>
	/// Parses the level's JSON config for minLevel; an empty config, a null parse result or a null
	/// minLevel all give 0.
	/// </summary>
	int getMinLvl(){
		if(level != null && level.config != null && level.config.Length > 0){
			LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(level.config);
			if(config1 != null){
				return (level != null && level.config != null && config1.minLevel != null) ? (int) config1.minLevel : 0; 
			}
		}
		return 0;
	}
	
    public override void OnUpdate()
    {
		if(mUpdate)
		{			
			if(mLevel != null)
			{
				int minLvl = getMinLvl();
				    
	            // The label shows one above minLvl, so a minLevel of 4 reads as 5级.
	            NGUIUtil.setLblContent(mGOLblLvl, minLvl + 1 + "级");
			    NGUIUtil.setLblContent(mGOLblTitle, mLevel.name);

	            ImageCache.get(gameObject, mLevel.iconUrl, (Texture2D tt, System.Object obj)=>{
	                NGUIUtil.setTextureContent(mGOTxtrImg, tt);
	            });
				
				int lvl = UserManager.getUser().level;	
				// Unlocked when the record has a positive createDate, as doUnlock sets it, or when
				// the user's level reaches minLvl; e.g. user level 3, minLvl 5 and no createDate
				// stays locked.
				mLocked = !(userLevel.createDate != null && userLevel.createDate > 0L || lvl >= minLvl);
				mGOSprtLock.SetActiveRecursively(mLocked);
				mUpdate = false;
			}
		}
    }

    public void OnClicked()
    {
		Debug.Log(mLocked);
		if(mLocked)
		{
			turnToUnlock();	
		}else
		{
			LoadingScene.nextScene = "CatcherLevelGold";
            LoadingScene.userlevel = userLevel;
            MyToyStorage.userLevel = userLevel;
		    // levelType and levelNum must hold values, since reading Value on an empty nullable
		    // throws.
		    MyToyStorage.level = LevelManager.GetLevel(userLevel.levelType.Value, userLevel.levelNum.Value);
		    SceneManager.GoToScene("LoadingScene");
        }
    }
	
	private void turnToUnlock()
	{
		Debug.Log("TurnToUnlock");
		LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
		Account account = UserManager.getAccount();
		// The confirm dialog appears only when balance0 covers unlockCost; otherwise the player is
		// just told the cost.
		if(account != null && account.balance0.HasValue && (long) account.balance0.Value >= config1.unlockCost)
		{
			AlertDialog.alert("是否要花费" + config1.unlockCost + "金币解锁", "btn_unlock", "btn_unlock2", 
				()=>
				{
					doUnlock();
				}, null);	
		}else
		{
			AlertDialog.alert("解锁本机器需要" + config1.unlockCost + "金币，你的金币不够哦～");
		}
	}
	
	void doUnlock()
	{
		WeltelixAPI.Play.unlockLevel(level.type.Value, level.num.Value, 
			new RPC.Callback(
				(string res, WebHeaderCollection headers)=>{
					Debug.Log("res:" + res);
					Result r = JsonUtil.DeserializeObject<Result>(res); 
					if(r != null && r.code == 0){
						// On code 0 the client updates its own copies: the lock flag, the record's
						// createDate and the gold balance, reduced by unlockCost.
						mLocked = false;
						
						TweenRotation play = TweenRotation.Begin(mGOPanelContent, 1f, Quaternion.Euler(new Vector3(0f, 0f, 0f)));	
						play.eventReceiver = gameObject;
						mUserLevel.createDate = Util.getCurrentTimeInMilliseconds();
						LevelManager.updateUserLevel(null);
						LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
						UserManager.addGoldBalance(-config1.unlockCost);
						UserManager.updateAccount();					
						// The tween sends doUnlockAnim to eventReceiver when the rotation
						// finishes, which starts the lock animation.
						play.callWhenFinished = "doUnlockAnim";
					}else{
						showToast("金币不够未解锁", "xiaoxiong_2");
			    	}
				}
			)
		);
	}
	
	void doUnlockAnim(){
		if(mGOSprtLock != null)
		{
			Animation anim = mGOSprtLock.GetComponent<Animation>();	
			if(anim != null)
			{
				anim.Play("Shake-Lock");
				anim.wrapMode = WrapMode.Loop;			
			}
			StartCoroutine(disappearLock(0.5f));
		}
	}
	
	IEnumerator disappearLock(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(mGOSprtLock != null)
		{
			mGOSprtLock.SetActiveRecursively(false);	
		}
		if(mGOBoom != null)
		{
			mGOBoom.SetActiveRecursively(true);
			ParticleSystem ps = mGOBoom.GetComponent<ParticleSystem>();
			ps.Play();
		}
	}
	
	public void showMachineInfo(){
		// The info dialog opens only if the prefab, its MachineInfo component and the parsed
		// config all exist; it shows the config's descUrl image.
		GameObject go = Instantiate(Resources.Load("Prefab/NewUI/MachineInfo")) as GameObject;	
		if(go != null)
		{
			MachineInfo mi = go.GetComponent<MachineInfo>();
			if(mi != null)
			{
				LevelConfig config1 = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
				if(config1 != null)
				{
					mi.imgUrl = config1.descUrl;
					showDialog(go);
				}
			}
		}
	}
}
