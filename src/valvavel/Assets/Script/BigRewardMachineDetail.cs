/*
 * Shows the detail dialog for one reward-machine level. After setLevels supplies the level and the
 * user's progress, the first Update starts loading the toy icons and fetches a shop item whose
 * description image fills the first icon slot. The toy buttons open a model viewer that can
 * rebuild this dialog through setupDetailDialog. toMachine checks the level's time window from its
 * JSON config, then fills static holders and switches to the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BigRewardMachineDetail : MonoBehaviour {
	private Level mLevel;
	private UserLevel mUserLevel;
	[HideInInspector]
	public GameObject[] mGOTxtrIcon = new GameObject[9];
	public GameObject mGOBtnOK;
	public GameObject mGOBtnClose;
	private LevelConfig mCfg;
	/// <summary>
	/// Lets Update run its setup once; it is cleared after the first frame that has a level set.
	/// </summary>
	private bool mUpdate = true;
	/// <summary>
	/// Must be called right after the prefab is loaded, because Update waits for mLevel before
	/// doing anything. mULvl may be null, in which case toMachine builds a UserLevel.
	/// </summary>
	public void setLevels(Level lvl,UserLevel mULvl)
	{
		mLevel = lvl;
		mUserLevel = mULvl;
	}
	/// <summary>
	/// Parses mLevel.config on first access and caches it, so mLevel must be set first, and later
	/// changes to the config are not picked up.
	/// </summary>
	public LevelConfig cfg
	{
		get
		{
			if(mCfg == null)
			{
				mCfg = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
			}
			return mCfg;
		}
	}
	void Start () {
		
	}
	
	private void printLevelDetail(Level lvl)
	{
		if(lvl != null)
		{
			Debug.Log("================================== " + lvl.toy0MidIconUrl);
			Debug.Log("================================== " + lvl.toy1MidIconUrl);
			Debug.Log("================================== " + lvl.toy2MidIconUrl);
			Debug.Log("================================== " + lvl.toy3MidIconUrl);
			Debug.Log("================================== " + lvl.toy4MidIconUrl);
			Debug.Log("================================== " + lvl.toy5MidIconUrl);
			Debug.Log("================================== " + lvl.toy6MidIconUrl);
			Debug.Log("================================== " + lvl.toy7MidIconUrl);
			Debug.Log("================================== " + lvl.toy8MidIconUrl);
		}
	}
	/// <summary>
	/// Builds a list where index 0 is the level icon and index i is toy (i-1)'s mid icon. It then
	/// requests slots 1 up to mGOTxtrIcon.Length - 1, so with 9 slots toy0 to toy7 are loaded and
	/// index 0 is never requested. A null or empty URL leaves its slot untouched.
	/// </summary>
	private IEnumerator initView()
	{
		List<string> urlList = new List<string>();
		urlList.Add(mLevel.iconUrl);
		urlList.Add(mLevel.toy0MidIconUrl);
		urlList.Add(mLevel.toy1MidIconUrl);
		urlList.Add(mLevel.toy2MidIconUrl);
		urlList.Add(mLevel.toy3MidIconUrl);
		urlList.Add(mLevel.toy4MidIconUrl);
		urlList.Add(mLevel.toy5MidIconUrl);
		urlList.Add(mLevel.toy6MidIconUrl);
		urlList.Add(mLevel.toy7MidIconUrl);
		
		
		int count = mGOTxtrIcon.Length;
		for(int i=1;i<count;i++)
		{
			if(urlList[i] != null && urlList[i].Length > 0)
			{
				ImageCache.get(gameObject,urlList[i],setTxtrImage,mGOTxtrIcon[i]);
				// Yielding a plain value resumes the coroutine on the next frame, which spreads
				// the image requests out at one per frame.
				yield return 3;
			}
		}
	}
	/// <summary>
	/// Callback for ImageCache.get in initView. The tag carries the target slot's GameObject, and a
	/// null texture leaves the slot as it was.
	/// </summary>
	public void setTxtrImage(Texture2D txtr, object tag)
	{
		if(txtr != null && tag != null)
		{
			NGUIUtil.setTextureContent(tag as GameObject,txtr);
		}
	}
	/// <summary>
	/// Start does nothing because the level is not yet known when the component starts, so setup
	/// waits here until setLevels has run.
	/// </summary>
	void Update () {
		if(mUpdate && mLevel != null)
		{
			StartCoroutine(initView());
			LevelConfig lc = JsonUtil.DeserializeObject<LevelConfig>(mLevel.config);
			
			// The shop reply is parsed as a GoodItem result. Only code 0 fills slot 0; a null
			// reply or a non-zero code leaves it empty without any message.
			WeltelixAPI.PropShop.getPropShopDetail(lc.g8.Value,new RPC.Callback((string res, System.Net.WebHeaderCollection headers)=>{
				if(res != null) {
                    ResultTemplate<GoodItem> r = JsonUtil.DeserializeObject<ResultTemplate<GoodItem>>(res);
                        if(r!=null){
						if(r.code==0) {
							GoodItem gi = r.data;
							ImageCache.get(gameObject,gi.descUrl,(Texture2D tt, object tag)=>{
								if(tt != null)
								{
									NGUIUtil.setTextureContentWithPixelPerfect(mGOTxtrIcon[0],tt);
								}
							});
						}
					}
				}
			}));
			
			// Cleared once the request is sent, not when it returns, so a failed fetch is not
			// retried.
			mUpdate = false;
		}
	}
	/// <summary>
	/// Button numbers are offset from toy indexes: this handler opens toy 8, and onToyNClicked
	/// opens toy N-1 for N from 1 to 8. Each handler passes setupDetailDialog so the viewer can
	/// reopen this detail dialog.
	/// </summary>
	public void onToy0Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(8);
		tmpSTM.toyId = mLevel.getToyId(8);
		tmpSTM.index = 8;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy1Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(0);
		tmpSTM.toyId = mLevel.getToyId(0);
		tmpSTM.index = 0;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy2Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(1);
		tmpSTM.toyId = mLevel.getToyId(1);
		tmpSTM.index = 1;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy3Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(2);
		tmpSTM.toyId = mLevel.getToyId(2);
		tmpSTM.index = 2;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy4Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(3);
		tmpSTM.toyId = mLevel.getToyId(3);
		tmpSTM.index = 3;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy5Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(4);
		tmpSTM.toyId = mLevel.getToyId(4);
		tmpSTM.index = 4;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy6Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(5);
		tmpSTM.toyId = mLevel.getToyId(5);
		tmpSTM.index = 5;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy7Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(6);
		tmpSTM.toyId = mLevel.getToyId(6);
		tmpSTM.index = 6;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	public void onToy8Clicked()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/ShowToyModelBigReward");
		ShowToyModelBigReward tmpSTM = tmpPre.GetComponent<ShowToyModelBigReward>();
		tmpSTM.modelUrl = mLevel.getToyModelUrl(7);
		tmpSTM.toyId = mLevel.getToyId(7);
		tmpSTM.index = 7;
		tmpSTM.setUserLevel(mUserLevel);
		tmpSTM.setBackToDialog(setupDetailDialog);
		ScenesManager.showDialog(tmpPre);
	}
	/// <summary>
	/// Builds a fresh detail dialog for the same level and looks the user's progress up again from
	/// LevelManager by type and number. Both type and num must be non-null.
	/// </summary>
	public GameObject setupDetailDialog()
	{
		GameObject tmpPre = Util.LoadPrefab("Prefab/NewUI/BigRewardMachineDetail");
		BigRewardMachineDetail tmpBMD = tmpPre.GetComponent<BigRewardMachineDetail>();
        if(tmpBMD!=null)
		    tmpBMD.setLevels(mLevel,LevelManager.getUserLevel(mLevel.type.Value,mLevel.num.Value));
		return tmpPre;
	}
	/// <summary>
	/// Times are compared in milliseconds, and a null startTime or endTime leaves that side of the
	/// window open. If the current time is before the start or after the end, it shows a toast and
	/// returns.
	/// </summary>
	public void toMachine()
	{
		long cTime = Util.getCurrentTimeInMilliseconds();
		if(cfg.startTime != null && cfg.startTime > cTime)
		{
			ScenesManager.showToast("本期还没开始呢","xiaoxiong_2");
			return;
		}
		if(cfg.endTime != null && cfg.endTime < cTime)
		{
			ScenesManager.showToast("本期已经结束","xiaoxiong_2");
			return;
		}
		LoadingScene.nextScene = "BigRewardLevel";
		LoadingScene.PrepareNext = true;
		// When the user has no progress yet, a blank UserLevel keyed by the level's type and
		// number is created so the static holders below are never set to null.
		if(mUserLevel == null)
		{
			mUserLevel = new UserLevel();
			mUserLevel.levelType = mLevel.type;
			mUserLevel.levelNum = mLevel.num;
		}
		// The static holders are filled before GoToScene, so they are already set when the loading
		// scene starts.
		LoadingScene.userlevel = mUserLevel;
		MyToyStorage.userLevel = mUserLevel;
		MyToyStorage.level = mLevel;
		
		SceneManager.GoToScene("LoadingScene");
	}
	public void doClose()
	{
		ScenesManager.hideDialogItem();
	}
}
