/*
 * Runs one claw-machine level: it loads the level's toys and claw settings from the server, then
 * drives a game-state loop from waiting, to paying and dropping a coin, to steering the claw, to
 * the catch and back to waiting. OnGUI draws the control buttons each frame and moves the state
 * along, while SetGameState starts the work for each new state. Server callbacks keep the round
 * key, refresh cost, balances, experience and toy lists in step with the game. Panels, dialogs and
 * tweens for the shop, rewards, catch results and level-ups are shown and hidden around that loop,
 * and any visible panel hides the controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net;

public class LevelCatcher : Catcher
{
	public GameObject resultPanel;
	public GameObject resultPanelAnchor;
	
	public GameObject shopPanel;
	
	public GameObject topPanel;
	
	public GameObject toysPanel;
	
	public GameObject dialogCamera;
	
	public GameObject dialogPanel;
	
	public GameObject dialogLabel;
	
	public GameObject shopGrid;
	
	public GameObject shopGridMask;
	
	public GameObject changeCatcherPanel;
	
	public GameObject levelUpPanelAnchor;
	
	public GameObject topBackBut;
	
	public GameObject toyBackBut;
	
	public GameObject shopBackBut;
	
	public GameObject toysGrid;
	
	public GameObject gotoBtnObj;
	
	public GameObject topPanelInner;
	
	public GameObject coinCountLabel;
	
	public UISprite coinSprite;
	
	public UIButton backButton;
	
	public UIButton coinButton;
	
	public GameObject coinCountProgress;
	
	public GameObject[] changeCatcherGoldIcon;
	
	public GameObject mGOSpriteLevel;
	public GameObject mGOLblLevelCount;
	public GameObject mGOLblExp;
	public GameObject mGOSprtStar;
	public GameObject mGOLblTopExp;
	
	/// <summary>
	/// Shared across instances; holds whether a big reward can be taken for a given level type and
	/// number.
	/// </summary>
	public static LevelCatcher.CanGetBigReward mCanGetBigReward = null;
	
	/// <summary>
	/// When false, the shop dialog's buttons call GoBack instead of opening the shop, and the flag
	/// is reset to true. DropCoin clears it when the server refuses the payment with code 6000 or
	/// 6001.
	/// </summary>
	private bool mOpenShop = true;
	
	/// <summary>
	/// Same pattern as mOpenShop, but for the reward dialog: when false, the dialog's actions call
	/// GoBack and the flag is reset.
	/// </summary>
	private bool mOpenReward = true;
	
	/// <summary>
	/// Set when the start button is accepted and cleared only when the payment fails or the coin
	/// animation has been torn down, so a second coin can't be dropped mid-animation.
	/// </summary>
	private bool mIsDropCoinAnimating = false;
	
	/// <summary>
	/// Empty GameObject whose position iTween moves; OnGUI reads its position to draw the falling
	/// coin texture.
	/// </summary>
	private GameObject mDropCoinAnimatingObject = null;
	
	private Texture2D mDropCoinTexture = null;
	
	/// <summary>
	/// Static, so Start clears it when the level loads.
	/// </summary>
	public static BigRewardPayResult mBigRewardPayResult = null;
	
	public MeshRenderer casketRenderer;
	
	public MeshRenderer ropeRenderer;
	
	public MeshRenderer zhutiRenderer;
	
	public MeshRenderer claw1Renderer;
	
	public MeshRenderer claw2Renderer;
	
	public MeshRenderer claw3Renderer;
	
	public GameObject mGOCountdown;
	
	public ChangeCatcher mChangeCatcher;
	
	/// <summary>
	/// UpdateCatcherConfig needs at least five entries here and in changeCatcherForces, one per
	/// claw level 0 to 4.
	/// </summary>
	public UILabel[] changeCatcherCosts;
	
	public UILabel[] changeCatcherForces;
	
	private GoodItem selectGoodItem = null;
	
	public LevelUpDialog mLevelUpDialog;
	
	public GameObject tooHeavyPanel;
	public GameObject tooHeavyTips;
	
	public GameObject toyCatcherLvl;
	
	/// <summary>
	/// Round key sent with every catch and miss report; replaced on each EnterLevel response.
	/// </summary>
	private string mRoundKey;
	
	public GameObject guidePanel;
	
	public GameObject changeCatcherPanelDim;
	
	/// <summary>
	/// Set from the experience response in ShowCatchResult and read when the result panel closes,
	/// to decide whether to show the level-up dialog.
	/// </summary>
	private bool mIsLevelUp = false;
	
	/// <summary>
	/// Static refresh price; Refresh compares the gold balance against it and then updates it from
	/// each server response.
	/// </summary>
	public static int mRefreshCost;
	

	/// <summary>
	/// Order matters: UpdateTop loads the coin texture that the drop-coin animation draws, before
	/// EnterLevel can enable play. The last argument false keeps the toys panel open on the first
	/// load.
	/// </summary>
	private void Start()
	{
		if (mGOCountdown != null) {
			mBigRewardCountdown = mGOCountdown.GetComponent<BigRewardCountdown>();
			mBigRewardCountdown.setLevelCatcher(this);
		}
		// Only takes effect if the inherited state is not already WAIT, since SetGameState skips
		// repeated states.
		SetGameState(GameState.WAIT);
		UpdateTop();
		tooHeavyPanel.SetActiveRecursively(false);
		InitControls();
		mBigRewardPayResult = null;
		EnterLevel(1, 1, false, false);
		if (UserManager.isNewGuide()) {
			if (guidePanel != null) {
				guidePanel.SetActiveRecursively(true);
			}
		}
		else {
			if (guidePanel != null) {
                guidePanel.SetActiveRecursively(false);
            }
			
		}
		mBigRewardToy = null;
		mBigRewardToyGameObject = null;
	}
	
	/// <summary>
	/// Starts the claw-enable delay right away, then asks the server for the level. Only code 0
	/// updates config and toys; code 3001 shows the server message, and any other code or an
	/// unparsable reply does nothing.
	/// </summary>
	public void EnterLevel(int levelType, int levelNum, bool clear, bool hideToysPanel = true)
	{
		StartCoroutine(EnableClawWithDelay(3.0f));
		WeltelixAPI.Play.enterLevelWithId(new RPC.Callback(() => 
		{
			
		}, (string res, WebHeaderCollection headers) => {
			EnterLevelResult bean = JsonUtil.DeserializeObject<EnterLevelResult>(res);
			if (bean == null) {
				return;
			}
			if (bean.code == 0) {
				mLevelConfig = JsonUtil.DeserializeObject<LevelConfig>(bean.data.level.config);
				mCatcherConfig = bean.data.catcherConfig;
				// A missing catch cost defaults to 1, so the later catchCost.Value reads in
				// DropCoin, ChangeCatcher and UpdateCatcherConfig have a number.
				mLevelConfig.catchCost = mLevelConfig.catchCost ?? 1;
				mLevelConfig.catchForce = mLevelConfig.catchForce; 
				UpdateCatcherConfig(mLevelConfig, mCatcherConfig);
				mChangeCatcher.updateCatcherForce(mLevelConfig,mCatcherConfig);
				Debug.Log("CatcherConfig: " + mCatcherConfig.rate1);
				if (clear) {
					// With clear false, as on first load, the new toys are added to the ones
					// already in place.
					ClearAllToys();
				}
				Debug.Log("&&&&&&&&&&&&&&&&&&& " + bean.data.toys.Count + " - " + bean.data.toyInfos.Count);
				AddToys(bean.data.toys, bean.data.toyInfos);
				
				StartCoroutine(LoadToys());
				
				mRoundKey = bean.data.roundKey;
				mRefreshCost = bean.data.refreshCost;
				mControlPanel.InitUI();
				if (hideToysPanel) {
					CloseToysPanel();
				}
			}
			else if (bean.code == 3001) {
				ShowToast(bean.msg, "xiaoxiong_2");
			}
			
		}, (string msg) => 
		{
		}, () =>
		{
		}));
	}

	/// <summary>
	/// True while any overlay is up: a toast (any child under the toast camera), the result, shop,
	/// toys, claw-change, level-up or guide panel. OnGUI uses it to hide the top bar and skip all
	/// controls.
	/// </summary>
	public override bool IsPanelShow() {
		if (toastCamera.transform.GetChildCount() > 0) {
			return true;
		}
		if (resultPanelAnchor.active) {
			return true;
		}
		if (shopPanel.active) {
			return true;
		}
		if (toysPanel.active) {
			return true;
		}
		if (changeCatcherPanel.active) {
            return true;
        }
		if (levelUpPanelAnchor.active) {
			return true;
		}
		if (guidePanel.active) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// A known gold balance below the refresh price is refused on the client. A null balance is
	/// passed to the server, which can reply with code 20 for too little gold.
	/// </summary>
	void Refresh() {
		long? gold = UserManager.getAccount().balance0;
		if (gold != null && gold < mRefreshCost) {
			ShowToast("金币不够了，去商城购买一些吧～", "xiaoxiong_2");
			return;
		}
		// Clearing mIsReady makes checkReady fail, so the start, refresh and catch buttons do
		// nothing until the reply or the error callback sets it back.
		mIsReady = false;
		WeltelixAPI.Play.refreshForUserLevel2(new RPC.Callback(() => {}, (string res, WebHeaderCollection headers) => {
			mIsReady = true;
			RefreshUserLevelToyResult bean = JsonUtil.DeserializeObject<RefreshUserLevelToyResult>(res);
			if (bean == null) {
				ShowToast("刷新失败", "xiaoxiong_2");
				return;
			}
			if (bean.code == 0) {
				Level level = LevelManager.GetLevel(0, 0);
				LevelConfig config = JsonUtil.DeserializeObject<LevelConfig>(level.config);
				
				// The old price is taken off the local balance before mRefreshCost is overwritten
				// with the next price from the reply.
				UserManager.addGoldBalance(-mRefreshCost);
				PlaySoundEffectRefresh();
				ClearAllToys();
				Debug.Log("Refresh Toy Count: " + bean.data.toys.Count);
				AddToys(bean.data.toys, bean.data.toyInfos);
				mRefreshCost = bean.data.refreshCost;
				mControlPanel.InitUI();
				StartCoroutine(LoadToys());
			}else if(bean.code == 20){
				ShowToast("金币不够了，去商城购买一些吧～", "xiaoxiong_2");
			}
		}, (string msg) => {
			mIsReady = true;
		}, () =>{
			
		}));
	}
	
	/// <summary>
	/// Points the countdown component at the coin label, loads the texture used for the falling
	/// coin, paints every claw-change price icon with the gold sprite, and draws the level and
	/// experience bar.
	/// </summary>
	private void UpdateTop() {
		UpdateCountDown updateCountDown = gameObject.GetComponent<UpdateCountDown>();
		string backgroundName = "gold_37x38";
		updateCountDown.mGOLblSilverAccount = coinCountLabel;
		mDropCoinTexture = TextureManager.LoadTexture("goldcoin", "Catcher/");
		
		if (changeCatcherGoldIcon != null) {
			foreach (GameObject go in changeCatcherGoldIcon) {
				NGUIUtil.setSpriteContent(go, backgroundName);
			}
		}
		setUserLevelExp();
		
	}
	
	
	
	/// <summary>
	/// Gate for the GUI buttons; false while a refresh request is outstanding.
	/// </summary>
	private bool checkReady() {
		if (mIsReady) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Hides the big-reward texture when the countdown label is empty.
	/// </summary>
	private void setBigRewardTimeCounterVisiable(){
		if (NGUIUtil.getLabelValue(mGOLblCountdown, String.Empty) == null || NGUIUtil.getLabelValue(mGOLblCountdown, String.Empty).Length <= 0) {
			mGOTxtrBigReward.SetActiveRecursively(false);			
		}
	}
	
	/// <summary>
	/// Runs every GUI event. While a panel is shown it only hides the top bar and returns, so no
	/// buttons are drawn or pressed. In WAIT and DROP_COIN it draws the start and refresh buttons;
	/// in USER_CONTROL it draws the direction pad and the catch button.
	/// </summary>
	void OnGUI() {
		if (IsPanelShow()) {
			if (topPanel.active) {
				topPanel.SetActiveRecursively(false);
			}
			return;
		}
			
		if (mGameState == GameState.USER_CONTROL || mGameState == GameState.DROP_CATCHER) {
			if (topPanel.active) {
			topPanel.SetActiveRecursively(false);
			}
		}
		else {
			if (!topPanel.active) {
				topPanel.SetActiveRecursively(true);
			}		  
		}
		
		if (mGameState == GameState.WAIT || mGameState == GameState.DROP_COIN) {
			GUI.DrawTexture (mControlPanel.panelRect, mControlPanel.panelMerge);
			// The coin texture is drawn at the tweened object's position in GUI coordinates, where
			// y grows downward, so the coin falls from the top edge. Once it passes the bottom of
			// the screen the player gets control.
			if (mGameState == GameState.DROP_COIN) {
				if (mDropCoinAnimatingObject != null) {
					float x = mDropCoinAnimatingObject.transform.position.x;
					float y = mDropCoinAnimatingObject.transform.position.y;
					GUI.DrawTexture (new Rect(x, y, mDropCoinTexture.width, mDropCoinTexture.height), mDropCoinTexture);
				
					if (y >= Screen.height) {
						SetGameState(GameState.USER_CONTROL);
					}
				}
			}
			// The start press counts only when ready and no coin is already dropping. Setting
			// DROP_COIN again is allowed by SetGameState, so a start after a failed payment, which
			// leaves the state at DROP_COIN, sends a new payment.
			if (GUI.Button(mControlPanel.btnStartRect, string.Empty, mControlPanel.btnStartStyle) && checkReady() && !mIsDropCoinAnimating) {
				mIsCatched = false;
				mIsDropCoinAnimating = true;
				topPanel.SetActiveRecursively(false);
				
				EnableCover(false);
				SetGameState(GameState.DROP_COIN);
			}
			if (GUI.Button(mControlPanel.btnRefreshRect, string.Empty, mControlPanel.btnRefreshStyle) && checkReady()) {
				mIsCatched = false;
				Refresh();
				
			}
		} else if (mGameState == GameState.USER_CONTROL) {
				UpdateMotionControlPanel();
				// A negative direction skips camera mapping. Adding 1 makes the texture index
				// start at 0, so a direction of -1 draws controlRects[0] and a mapped direction of
				// 2 draws controlRects[3].
				int direction = mMotionControl.direction;
				if (direction >= 0) {
					direction = (int)mCameraControl.GetRelativeDirection((MotionControl.Direction)direction);
				}
				direction += 1;
				GUI.DrawTexture (mControlPanel.controlRects[direction], mControlPanel.controlStyles[direction].normal.background);
				GUI.DrawTexture (mControlPanel.motionPanelRect, mControlPanel.motionPanelStyle.normal.background);
				// The catch button also needs mCanMoveCatcher; it stops the background music and
				// starts the claw drop.
				if (GUI.Button(mControlPanel.btnCatchRect, string.Empty, mControlPanel.btnCatchStyle) && mCanMoveCatcher
					&& checkReady()) {
					AudioMgr.StopSoundBackground(this.gameObject);
					PlaySoundEffectCatchStart();
					SetGameState(GameState.DROP_CATCHER);
				}
		}
	}
	
	/// <summary>
	/// Skips a state it is already in, except DROP_COIN, which re-runs DropCoin each time. Side
	/// effects run before mGameState changes, so DropCoin and StartCatch still see the previous
	/// state.
	/// </summary>
	private void SetGameState(GameState gs) {
		if (gs == mGameState && gs != GameState.DROP_COIN) {
			return;
		}
		switch (gs) {
			case GameState.WAIT:   
			    topPanel.SetActiveRecursively(true);

				break;
			case GameState.DROP_COIN:
			    DropCoin();
				break;
            case GameState.USER_CONTROL:
			   	 backButton.gameObject.SetActiveRecursively(false);
                break;
			case GameState.DROP_CATCHER:
				topPanel.SetActiveRecursively(false);
				StartCatch();
                break;
			
		}
		mGameState = gs;
	}
	
	/// <summary>
	/// Called when a catch attempt ends. Unless ShowCatchResult marked the round caught, it plays
	/// the fail sound, brings the music back after 3 seconds and reports a miss with the round key.
	/// It then advances the tutorial if it is on the catch step and returns to WAIT.
	/// </summary>
	public void OnCatchFinished() {
		if (!mIsCatched) {
			PlaySoundEffectCatchFail();
            UnityUtil.DelayedCall(this, 3f, AudioMgr.PlaySoundBackground, this.gameObject, "bg", null);
			WeltelixAPI.Play.missUserLevelCatchingToy(0, 0, mRoundKey, new RPC.Callback(() => 
		    {
				
		    }, (string res, WebHeaderCollection headers) => {
			}, (string msg) => {
			}, null));
		}
		GuideSteps guide = GuideSteps.getGuide();
		if (guide != null && guide.getCurrentStepIndex() == GuideSteps.DO_CATCH) {
			guide.nextStep(mIsCatched);   // the tutorial's "do catch" step learns the round's result
			guide.showGuide();
		}
		SetGameState(GameState.WAIT);
		mCameraControl.Noop();
	}
	
	//新手引导结束，跳转到首页 (GuideSteps.doFinish)
	public void FinishGuide()
	{
		GoBack();
	}
	
	private void DropCoin() {
		Debug.Log("DropCoin");
		// Price is the level's base cost plus the current claw level's extra; for example a base
		// of 1 and an extra of 3 for this claw charge 4.
		int cost = mLevelConfig.catchCost.Value + mCatcherConfig.getCost(Catcher.mCatcherLevel);
		WeltelixAPI.Play.payForUserLevel(0, 0,Catcher.mCatcherLevel, cost, new RPC.Callback((string res, WebHeaderCollection headers) => {
			var result = JsonUtil.DeserializeObject<ResultTemplate<BigRewardPayResult>>(res);
			// Codes 6000 and 6001 show the server message in the dialog and turn off shop opening,
			// so the dialog's buttons send the player back instead. The drop flag stays set in
			// this case.
			if (result != null && (result.code.Value == 6001 || result.code.Value == 6000)) {
				NGUIUtil.setLblContent(dialogLabel, result.msg);
				mOpenShop = false;
				dialogCamera.SetActiveRecursively(true);
			}else if (result == null || result.code.Value != 0) {
				mIsDropCoinAnimating = false;
				showGetCoin();
				OpenShop();
			}
			else {
				backButton.gameObject.SetActiveRecursively(false);
				// The silver balance is lowered locally by the same cost that was paid, so the top
				// bar updates without another request.
				UserManager.addSilverBalance(-cost);
				StartAnimationDropCoin();
			}
		}, (string msg) => {
			mIsDropCoinAnimating = false;
		}));
	}

	/// <summary>
	/// Creates the coin tracker at the top of the screen, centred on the control panel's coin slot:
	/// a 38-pixel texture with coinX 200 starts at x 181. It then tweens y to the screen height
	/// over half a second.
	/// </summary>
	private void StartAnimationDropCoin() {
		mDropCoinAnimatingObject = new GameObject();
		PlaySoundEffectCoin();
		mDropCoinAnimatingObject.transform.position = new Vector3(mControlPanel.coinX - mDropCoinTexture.width / 2, 0, 0);
		iTween.MoveTo(mDropCoinAnimatingObject, iTween.Hash("y", Screen.height, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnStopAnimationDropCoin", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Runs one second after the tween ends, so the coin stays drawn while OnGUI switches to
	/// USER_CONTROL, then destroys the tracker and lets a new coin drop.
	/// </summary>
	private IEnumerator ResetAnimationDropCoin(float delay) {
		yield return new WaitForSeconds(delay);
		if (mDropCoinAnimatingObject != null) {
			DestroyObject(mDropCoinAnimatingObject);
		}
		mDropCoinAnimatingObject = null;
		mIsDropCoinAnimating = false;
	}
	
	private void OnStopAnimationDropCoin() {
		StartCoroutine(ResetAnimationDropCoin(1.0f));
	}
	
	/// <summary>
	/// Called when a toy leaves the machine: it first reports the catch, which may add new toys,
	/// and then shows the result panel.
	/// </summary>
	private void OnToyDropDetected(Toy t) {
		if (t == null) {
			return;
		}
		ReportToServer(t);
		ShowCatchResult(t);
	}
	
	/// <summary>
	/// Runs after the level-up dialog is confirmed: it replaces all toys on the field with the set
	/// the server returns for the new level.
	/// </summary>
	public void enterLevelUp() {
		WeltelixAPI.Play.enterLevelUp(new RPC.Callback(() => 
		{
			
		}, (string res, WebHeaderCollection headers) => {
			RefreshUserLevelToyResult bean = JsonUtil.DeserializeObject<RefreshUserLevelToyResult>(res);
			if (bean == null) {
				return;
			}
			if (bean.code == 0) {
				PlaySoundEffectRefresh();
				ClearAllToys();
				Debug.Log("Refresh Toy Count: " + bean.data.toys.Count);
				AddToys(bean.data.toys, bean.data.toyInfos);
				StartCoroutine(LoadToys());
			}
			
		}, (string msg) => 
		{
		}, () =>
		{
		}));
	}
	
	/// <summary>
	/// Sends the toy's experience to the server and, separately, opens the result panel. The
	/// experience reply sets mIsLevelUp, so the level-up dialog appears on close only if that reply
	/// came before the panel was closed.
	/// </summary>
	private void ShowCatchResult(Toy t) {
		Debug.Log("ShowCatchResult: ...");
		if (t == null) {
			return;
		}
		Debug.Log("toyExp: " + t.toyExp);
		WeltelixAPI.User.changeUserExp((long)t.toyExp, new RPC.Callback(() => 
		{
			
		}, (string ress, WebHeaderCollection headerss) => {
			Debug.Log("changeUserExp: " + ress);
			GetAddExpResult bean = JsonUtil.DeserializeObject<GetAddExpResult>(ress);
			if (bean != null) {
				if (bean.code == 0) {
					Debug.Log("addUserExp: " + bean.data.level + " - " + bean.data.exp + " - " + bean.data.levelUp);
					mIsLevelUp = (bool)bean.data.levelUp;
					UserManager.setUserLevel((long)bean.data.level);
					UserManager.setUserExp((long)bean.data.exp);
					setUserLevelExp();
					Debug.Log("addUserExp: " + bean.data.levelUp + " - " + bean.data.level + " - " + bean.data.exp);
				}
			}
			
		}, (string msg) => 
		{
		}, () =>
		{
		}));
		Toy toy = GetToy((long)t.id);
		ToyInfo toyInfo = GetToyInfo((long)t.id);
		if (toy == null || toyInfo == null) {
			return;
		}
		// Marks the round as a catch so OnCatchFinished does not report a miss.
		mIsCatched = true;
		CatcherResult catcherResult = resultPanel.GetComponent<CatcherResult>();
		catcherResult.showToy(this, toy, toyInfo,
		new CatcherResult.OnClose(() => 
		{
			if (mIsLevelUp) {
				// The stored level is shown plus one, as in setUserLevelExp; the dialog's confirm
				// runs enterLevelUp.
				mLevelUpDialog.showLevelUpDialog("恭喜您升到" + (UserManager.getUserLevel() + 1) + "级！\n有新的娃娃解锁并出现了！", new LevelUpDialog.OnConfirmLevelUp(enterLevelUp));
				mIsLevelUp = false;
			}
		}));
		// A missing or zero experience value hides the "+exp" label and star; for example 15 shows
		// "+15".
		long exp = toy.toyExp == null? 0:(long)toy.toyExp;
		if (exp > 0) {
			NGUIUtil.setLblContent(mGOLblExp, "+" + exp);
			mGOLblExp.SetActiveRecursively(true);
			mGOSprtStar.SetActiveRecursively(true);
		}
		else {
			mGOSprtStar.SetActiveRecursively(false);
			mGOLblExp.SetActiveRecursively(false);
		}
		PlaySoundEffectShowToyUp();
		// Background music comes back 12 seconds after the toy is shown.
		UnityUtil.DelayedCall(this, 12, AudioMgr.PlaySoundBackground, this.gameObject, "bg", null);
	}
	
	/// <summary>
	/// Reports a caught toy under the current round key. Nothing is sent when the toy has no
	/// ToyInfo. When the server returns replacement toys, they are added, the first one is loaded
	/// into the scene, and play info is updated.
	/// </summary>
	public void ReportToServer(Toy t, bool addToy = true) {

		Toy toy = GetToy((long)t.id);
		ToyInfo toyInfo = GetToyInfo((long)t.id);
		if (toyInfo == null) {
			return;
		}
		// The toy info id is sent as its JSON form, not as a plain number.
		string toyId = JsonUtil.SerializeObject(toyInfo.id);
		
		WeltelixAPI.Play.catchUserLevelCatchingToy2(toyId, mRoundKey, 0, new RPC.Callback(() => 
		{
		}, (string res, WebHeaderCollection headers) => {
			CatchUserLevelToyResult bean = JsonUtil.DeserializeObject<CatchUserLevelToyResult>(res);
	        if (bean != null && bean.code == 0 && bean.data != null) {
				CatchUserLevelToyResult.DataType result = bean.data;
				if (result.toyInfos != null && result.toyInfos.Count > 0 
					&& (result.toys != null && result.toys.Count > 0)) {
					LevelManager.updateUserLevel(null);
					AddToys(result.toys, result.toyInfos);
					LoadOneToy(result.toys[0]);
					UserManager.setPlayInfo(result.playInfo);
					if (result.fightUnlock != null) {
						if ((bool)result.fightUnlock && result.playInfo != null) {
							if (result.playInfo.status != null) {
								// Bit 0 of the play-info status has to be set alongside
								// fightUnlock before the PK-unlocked notice is queued.
								if (((int)result.playInfo.status & (1 << 0)) != 0) {
									UserManager.setUnlocked(new Unlocked(){type = Unlocked.TYPE_PK, context = "恭喜哟，PK功能已解锁！ \n 现在可以和朋友PK，把TA的娃娃夹过来吧！～", name = string.Empty});
								}
							}
						}
					}
				}
			}
		}, (string msg) => {
		}, () => {
		}), true);
	}
	
	/// <summary>
	/// Used as a callback with an untyped result. Anything that is not an UnlockLevelResult
	/// carrying toys and toy infos is ignored; otherwise the new toys are added and the first one
	/// is loaded, as in ReportToServer.
	/// </summary>
	public void BossDropCallBack(object result) {
		if (result == null) {
			return;
		}
		var unlockResult = result as UnlockLevelResult;
		if (unlockResult == null || unlockResult.data == null || unlockResult.data.toyInfos == null
			|| unlockResult.data.toys == null) {
			return;
		}
		UnlockLevelResult.DataType r = unlockResult.data;
		if (r.toyInfos != null && r.toyInfos.Count > 0 
			&& (r.toys != null && r.toys.Count > 0)) {
			LevelManager.updateUserLevel(null);
			AddToys(r.toys, r.toyInfos);
			LoadOneToy(r.toys[0]);
		}
	}
	
	/// <summary>
	/// Level type and number plus whether the big reward can be taken for that level.
	/// </summary>
	public class CanGetBigReward {
		public int levelType;
	
		public int levelNum;
		
		public bool canGet;
	}
	
	/// <summary>
	/// Writes the five claw-change prices as base catch cost plus each level's extra; for example a
	/// base of 1 and cost2 of 5 shows "6" on the third price. Too few labels or missing config
	/// leaves them unchanged.
	/// </summary>
	private void UpdateCatcherConfig(LevelConfig lc, CatcherConfig cc) {
		if (lc == null || cc == null || changeCatcherCosts == null || changeCatcherCosts.Length < 5
		  || changeCatcherForces == null || changeCatcherForces.Length < 5) {
			return;
		}
		changeCatcherCosts[0].text = (lc.catchCost.Value + cc.cost0).ToString();
		changeCatcherCosts[1].text = (lc.catchCost.Value + cc.cost1).ToString();
		changeCatcherCosts[2].text = (lc.catchCost.Value + cc.cost2).ToString();
		changeCatcherCosts[3].text = (lc.catchCost.Value + cc.cost3).ToString();
		changeCatcherCosts[4].text = (lc.catchCost.Value + cc.cost4).ToString();
	}
	
	/// <summary>
	/// Switches to claw level i: it loads the material named claw_i onto all six claw meshes,
	/// stores the level in the shared static, reprices the start button and sets the claw force to
	/// the level force plus this claw's extra. Unloading unused assets afterwards releases the
	/// previous material.
	/// </summary>
	public IEnumerator ChangeCatcher(int i, bool explosion = true) {
		if (explosion) {
			UnityUtil.DelayedCall(this, 0.5f, PlaySoundEffectRefresh);
		}
		Material m = Resources.Load("Models/Catcher/Claw/Materials/claw_" + i) as Material;
		casketRenderer.material = m;
		ropeRenderer.material = m;
		zhutiRenderer.material = m;
		claw1Renderer.material = m;
		claw2Renderer.material = m;
		claw3Renderer.material = m;
		
		Catcher.mCatcherLevel = i;
		int cost = mLevelConfig.catchCost.Value + mCatcherConfig.getCost(Catcher.mCatcherLevel);
		mControlPanel.UpdateStartButton(cost);
		// Only the first ClawForceControl found in the scene gets the new force; if none exists
		// the force is not set.
		ClawForceControl cfl = FindObjectOfType(typeof(ClawForceControl)) as ClawForceControl;
		if (cfl != null) {
			cfl.catchForce = mLevelConfig.catchForce + mCatcherConfig.getForce(i);
		}
		
		AsyncOperation ao = Resources.UnloadUnusedAssets();
		yield return ao;
	}
	
	/// <summary>
	/// Any non-zero VIP value counts as VIP. Otherwise a toast is shown and false is returned.
	/// </summary>
	public bool checkVip() {
		bool isVip = 0 != UserManager.getUserVip();
		
		if (!isVip) {
			ShowToast("升级为会员后才能使用更高级的夹子哦～", "xiaoxiong_2");
          	return false;	
		}
		return true;
	}
	
	/// <summary>
	/// Button handler for claw 0; the panel closes at once while the coroutine finishes the swap.
	/// Handlers 1 to 4 work the same way for their claw.
	/// </summary>
	public void ChangeCatcher0()
	{
		StartCoroutine(ChangeCatcher(0));
		CloseChangeCatcher();
	}
	
	public void ChangeCatcher1()
	{
		StartCoroutine(ChangeCatcher(1));
		CloseChangeCatcher();
	}
	
	public void ChangeCatcher2()
	{
		StartCoroutine(ChangeCatcher(2));
		CloseChangeCatcher();
	}
	
	public void ChangeCatcher3()
	{
		StartCoroutine(ChangeCatcher(3));
		CloseChangeCatcher();
	}
	
	public void ChangeCatcher4()
	{
		StartCoroutine(ChangeCatcher(4));
		CloseChangeCatcher();
	}
	
	/// <summary>
	/// Opens the claw-change panel and, when present, hides its dim overlay.
	/// </summary>
	public void ShowChangeCatcher()
	{
		changeCatcherPanel.SetActiveRecursively(true);
		if(changeCatcherPanelDim != null)
		{
			changeCatcherPanelDim.SetActiveRecursively(false);
		}
	}
	
	public void CloseChangeCatcher()
	{
		changeCatcherPanel.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Slides the reward shelf out. When the tween finishes, destroyToysPanelReward hides the
	/// panels and asks about the reward area.
	/// </summary>
	public void CloseToysPanelReward()
	{
		Transform tToy = toysGrid.transform.FindChild("ShelfGrid");
		if (tToy != null) {
			doHideAnimationToyReward(tToy.gameObject);
		}
		
	}

	/// <summary>
	/// Moves the target to (800, -150) over half a second, off to the side. The tween passes the
	/// target through objTag to the named finish method.
	/// </summary>
	public void doHideAnimationToyReward(GameObject target) 
	{ 
		UITweener tween = TweenPosition.Begin (target, 0.5f, new Vector3(800, -150, 0)); 
		tween.method = UITweener.Method.EaseOut; 
		tween.eventReceiver = this.gameObject; 
		tween.objTag = target; 
		tween.callWhenFinished = "destroyToysPanelReward"; 
	} 
	
	public void destroyToysPanelReward(object tag) 
	{ 
		GameObject go = (GameObject)tag; 
		toysPanel.SetActiveRecursively(false);
		toysGrid.SetActiveRecursively(false);
		topBackBut.SetActiveRecursively(false);
		topPanel.SetActiveRecursively(false);
		dialogCamera.SetActiveRecursively(true);
		ShowRewardDialog();
	} 
	
	/// <summary>
	/// Acts only when an AwardExchangeInner child exists, as added by toAwardToy; it destroys that
	/// child and hides the toys panel.
	/// </summary>
	public void CloseToysPanel()
	{
		Transform tToy = toysGrid.transform.FindChild("AwardExchangeInner");
		if (tToy != null) {
			Destroy(tToy.gameObject);
			toysPanel.SetActiveRecursively(false);
		}
		
	}

	public void doHideAnimationToy(GameObject target) 
	{ 
		UITweener tween = TweenPosition.Begin (target, 0.5f, new Vector3(800, -150, 0)); 
		tween.method = UITweener.Method.EaseOut; 
		tween.eventReceiver = this.gameObject; 
		tween.objTag = target; 
		tween.callWhenFinished = "destroyToysPanel"; 
	} 
	
	/// <summary>
	/// Finish handler for doHideAnimationToy: it restores the top bar and back button and destroys
	/// the tweened object passed in the tag.
	/// </summary>
	public void destroyToysPanel(object tag) 
	{ 
		GameObject go = (GameObject)tag; 
		toysPanel.SetActiveRecursively(false);
		topBackBut.SetActiveRecursively(true);
		topPanel.SetActiveRecursively(true);
		toysGrid.SetActiveRecursively(false);
		Destroy(go);
	} 
	
	/// <summary>
	/// Replaces any earlier FeedbackByGold dialog under the dialog panel, so only one exists. It
	/// gives the new one the item, the camera to close and the toast camera, then shows it.
	/// </summary>
	public void ShowDialogCallBack(GoodItem mGoodItem)
	{
		Transform tDialogObj = dialogPanel.transform.FindChild("FeedbackByGold");
		if (tDialogObj != null) {
			Destroy(tDialogObj.gameObject);
		}
		
		GameObject oFeedbackByGold = Instantiate (Resources.Load ("Prefab/NewUI/FeedbackByGold")) as GameObject;
		FeedbackByGold mFeedbackByGold = oFeedbackByGold.GetComponent<FeedbackByGold> ();
		mFeedbackByGold.setGoodItem (mGoodItem);
		mFeedbackByGold.setColseObj(dialogCamera);
		mFeedbackByGold.setToastCamera(toastCamera);

		oFeedbackByGold.name = "FeedbackByGold";
		oFeedbackByGold.transform.parent = dialogPanel.transform;
		oFeedbackByGold.transform.localPosition = new Vector3 (0f, 0f, 0f);
		oFeedbackByGold.transform.localScale = new Vector3 (1f, 1f, 1f);
		
		dialogCamera.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Keeps the chosen item so OpenGoShopDialog can pass it to the pay scene, then asks whether to
	/// go to the shop.
	/// </summary>
	public void PayGoldCallBack(GoodItem mGoodItem)
	{
		selectGoodItem = mGoodItem;
		ShowShopDialog();
	}
	
	/// <summary>
	/// Confirm action of the reward dialog: it either goes back, when reward opening is off, or
	/// sets the static scene and list settings and loads LoadingScene with the gold level list and
	/// reward exchange.
	/// </summary>
	public void OpenGoRewardDialog()
	{
		if (!mOpenReward) {
			mOpenReward = true;
			GoBack ();
		}else {
			ScenesManager.showItem = "Prefab/NewUI/NewStyleLevelList";
			
			LoadingScene.nextScene = Catcher.backScene;
			LoadingScene.isExchageReward = true;
			NewStyleLevelList.LevelType = Constants.LevelType.GOLD;
			NewStyleLevelList.mShowFinished = false;
			SceneManager.GoToScene ("LoadingScene");
		}
	}
	
	public void ShowRewardDialog()
	{
		dialogCamera.SetActiveRecursively(true);
		NGUIUtil.setLblContent (dialogLabel, "是否要前往实物奖品区兑换?");
		// Points the dialog's go button at OpenGoRewardDialog; ShowShopDialog rewires the same
		// button to the shop.
		UIButtonMessage mUIButtonMessage = gotoBtnObj.GetComponent<UIButtonMessage> ();
		mUIButtonMessage.target = this.gameObject;
		mUIButtonMessage.functionName = "OpenGoRewardDialog";
		
		if (!mOpenReward) {
			mOpenReward = true;
			GoBack ();
		}
	}
	
	/**
	 跳转到商城
	 **/
	public void OpenGoShopDialog()
	{
		if(!mOpenShop)
		{
			mOpenShop = true;
			GoBack ();
		}else
		{
			// The pay prefab is opened through LoadingScene, which returns to the catcher's back
			// scene and carries the item chosen in PayGoldCallBack.
			ScenesManager.showItem = "Prefab/NewUI/Pay";
			LoadingScene.nextScene = Catcher.backScene;
		    LoadingScene.selectGoodItem = selectGoodItem;
		    SceneManager.GoToScene ("LoadingScene");	
		}
	}
	
	/**
	是否跳转到商城
	 **/
	public void ShowShopDialog()
	{
		dialogCamera.SetActiveRecursively(true);
		// Cleared here so a dialog opened without PayGoldCallBack does not carry an old item;
		// OpenGoShopDialog sets it again from selectGoodItem.
		LoadingScene.selectGoodItem = null;
		NGUIUtil.setLblContent (dialogLabel, "是否要前往商城进行购买?");
		UIButtonMessage mUIButtonMessage = gotoBtnObj.GetComponent<UIButtonMessage> ();
		mUIButtonMessage.target = this.gameObject;
		mUIButtonMessage.functionName = "OpenGoShopDialog";
		
		if(!mOpenShop)
		{
			mOpenShop = true;
			GoBack ();
		}
	}
	
	/// <summary>
	/// Closing the dialog clears the pending item. When shop opening was turned off by a refused
	/// payment, it also sends the player back.
	/// </summary>
	public void CloseShopDialog()
	{
		LoadingScene.selectGoodItem = null;
		dialogCamera.SetActiveRecursively(false);
		
		if(!mOpenShop)
		{
			mOpenShop = true;
			GoBack ();
		}
	}
	
	/// <summary>
	/// Shows the in-level gold shop, hides the top bar, and hands the store this object before
	/// starting it.
	/// </summary>
	public void OpenShop()
	{
		shopPanel.SetActiveRecursively(true);
		shopBackBut.SetActiveRecursively(true);
		topBackBut.SetActiveRecursively(false);
		topPanel.SetActiveRecursively(false);
		InStoreGold store = shopGrid.GetComponent<InStoreGold>();
		store.setGOLevelCatcherObj(this.gameObject);
		store.OnStart();
	}

	public void CloseShopPanel()
	{
		// Acts only when the store has built its ShelfGrid child.
		Transform tToy = shopGrid.transform.FindChild("ShelfGrid");
		if (tToy != null) {
			shopBackBut.SetActiveRecursively(false);
			doHideAnimationShop(tToy.gameObject);
		}
		
	}

	public void doHideAnimationShop(GameObject target) 
	{ 
		// Snaps the shelf back to the origin first, so the one-second slide always travels 800
		// units right; hideShopPanel runs when it ends.
		target.transform.localPosition = new Vector3(0, 0, 0); 
		UITweener tween = TweenPosition.Begin (target, 1f, new Vector3(800, 0, 0)); 
		tween.method = UITweener.Method.EaseOut; 
		tween.eventReceiver = this.gameObject; 
		tween.callWhenFinished = "hideShopPanel"; 
	} 
	
	public void hideShopPanel() 
	{ 
		shopPanel.SetActiveRecursively(false);
		topBackBut.SetActiveRecursively(true);
		topPanel.SetActiveRecursively(true);

	} 
	
	public void showTopPanel()
	{
		topPanel.SetActiveRecursively(true);
	}

	/// <summary>
	/// Shows the hint toast for 4 seconds with a firework panel under the same camera; the panel is
	/// destroyed after 5 seconds.
	/// </summary>
	public void ShowToastAndParticleYanhua(GameObject camera, string hint)
	{
		ScenesManager.showToast(camera, hint, 4, new Vector3(0, 232.8671f, -200f), "xiaoxiong_2");
		GameObject go=Util.LoadPrefab("Prefab/NewUI/YanhuaPanel");
		go.transform.parent = camera.transform;
		go.transform.localPosition = new Vector3 (0, 0, 0);
		go.transform.localScale = new Vector3 (1f, 1f, 1f);
		Yanhua yanhua = go.GetComponent<Yanhua>();
		yanhua.start();
		
    	UnityEngine.Object.Destroy(go, 5f);
	}
	
	/// <summary>
	/// Only starts when the panel is hidden, so repeated calls don't queue extra hides. The sprite
	/// name is "vip" plus the star count, and the panel hides itself after 4 seconds.
	/// </summary>
	public void showTooHeavyAnim(int star) {
		if (tooHeavyPanel != null && !tooHeavyPanel.active) {
			tooHeavyPanel.SetActiveRecursively(true);
			NGUIUtil.setSpriteContent(toyCatcherLvl, "vip" + star);
			UnityUtil.DelayedCall(this, 4.0f, hideTooHeavyAnim, null);
		}
	}
	
	public void hideTooHeavyAnim() {
		if (tooHeavyPanel != null && tooHeavyPanel.active) {
			tooHeavyPanel.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Reports the big-reward toy as caught with addToy false, destroys its scene object, and
	/// clears and hides the big-reward texture.
	/// </summary>
	public void BigrewardToyDisappear() {
		if (mBigRewardToy != null) {
			if (mBigRewardToy != null) {
				ReportToServer(mBigRewardToy, false);
			}
			if (mBigRewardToyGameObject != null) {
				DestroyObject(mBigRewardToyGameObject);
				mBigRewardToyGameObject = null;
			}
		}
		if (mGOTxtrBigReward != null) {
		   if (mGOTxtrBigReward.active) {
				NGUIUtil.setTextureContent(mGOTxtrBigReward, null);
				mGOTxtrBigReward.SetActiveRecursively(false);
			}
		}
	}
	
	public void showBigRewardTip() { 
		ShowToast("倒计时结束，大奖娃娃就会消失哦～", "xiaoxiong");
	}
	
	/// <summary>
	/// Turns the experience ratio into the x scale of the level bar in 10-percent bands; for
	/// example 45 of 100 gives 45 percent and x 70. Zero experience gives 20. A ratio above 99
	/// percent, or the infinite ratio from a target of 0, matches no band and also stays at 20.
	/// </summary>
	private Vector3 getExpPercent(long userExp, long exp) {
		if (userExp == 0) {
			return new Vector3(20, 35, 1f);
		}
		float t;
		float t2;
		float.TryParse(userExp + string.Empty, out t);
		float.TryParse(exp + string.Empty, out t2);
		float f = ((t) / (t2)) * 100f;
		Debug.Log("cureent:" + ((t) / (t2)) + " , " + f);
		
		float x = 20;
		if (f > 0 && f <= 10) {
			x = 25;
		}
		if (f > 10 && f <= 20) {
			x = 35;
		}
		if (f > 20 && f <= 30) {
			x = 50;
		}
		if (f > 30 && f <= 40) {
			x = 60;
		}
		if (f > 40 && f <= 50) {
			x = 70;
		}
		if (f > 50 && f <= 60) {
			x = 80;
		}
		if (f > 60 && f <= 70) {
			x = 95;
		}
		if (f > 70 && f <= 80) {
			x = 105;
		}
		if (f > 80 && f <= 90) {
			x = 115;
		}
		if (f > 90 && f <= 99) {
			x = 125;
		}
		return new Vector3(x, 35, 1f);
	}
	
	/// <summary>
	/// One entry of the level-growth list: the experience needed at that level.
	/// </summary>
	public class LevelGrow {
		public long level;
		public long exp;
	}
	
	/// <summary>
	/// The stored level plus one is the displayed level and the key looked up in the growth list.
	/// Its experience is the target, or 0 when no entry matches. The bar scale and the
	/// "current/target" label are both built from that pair.
	/// </summary>
	private void setUserLevelExp() {
		long level = UserManager.getUserLevel() + 1;
		long userExp = UserManager.getUserExp();
		string levelGrow = UserManager.getLevelGrow();
		Debug.Log("userLevel:" + level + " userExp:" + userExp + " levelGrow:" + levelGrow);
		List<LevelGrow> levelGrowMap =	JsonUtil.DeserializeArray<LevelGrow>(levelGrow);
		long exp = 0;
		if (levelGrowMap != null) {
			foreach (LevelGrow lv in levelGrowMap) {
				if (lv.level == level) {
					exp = lv.exp;
					break;
				}
			}
		}

		mGOSpriteLevel.transform.localScale = getExpPercent(userExp, exp);
		NGUIUtil.setLblContent(mGOLblTopExp, userExp + "/" + exp);
		NGUIUtil.setLblContent(mGOLblLevelCount, level + string.Empty);
	}



	/// <summary>
	/// Blocks repeat favorite requests; toAwardToy sets it back on a reply with data or on an
	/// error.
	/// </summary>
	private bool mFavorites = true;
		
	/// <summary>
	/// Reads the saved favorite toy id, where -1 means none and shows a toast, and opens its
	/// exchange panel if no request is already running.
	/// </summary>
	public void goFavorites() {
		int id = PlayerPrefs.GetInt(TeldalinAwardToy.favorites, -1);
		if (id != -1) {
			if (mFavorites == true) {
				mFavorites = false;
				toAwardToy(id);
			}
		}else {
			ShowToast("你还没设定过目标奖品哦～", "xiaoxiong_2");
		}
	}
	public void toAwardToy(int id){
		WeltelixAPI.Award.getAwardToy(id, new RPC.Callback(null, (string res,WebHeaderCollection headers) => {
			Debug.Log("LevelCatcher toAwardToy :" + res);
			if (res != null && res.Length > 0) {
				var result = JsonUtil.DeserializeObject<ResultTemplate<TeldalinAwardToy>>(res);
				if (result != null && result.data != null){
					mFavorites = true;
					
					AwardExchangeInner.mAwardToy = result.data;
					// The name AwardExchangeInner lets CloseToysPanel find and remove this panel
					// later.
					GameObject toy = Util.LoadPrefab("Prefab/NewUI2/AwardExchangeInner");
					if(toy != null)
					{
						AwardExchangeInner mAwardExchangeInner = toy.GetComponent<AwardExchangeInner>();
												
						mAwardExchangeInner.setTarget(this.gameObject);
						
						toy.name = "AwardExchangeInner";
						toy.transform.parent = toysGrid.transform;
						toy.transform.localScale = new Vector3(1f, 1f, 1f);
						toy.transform.localRotation = Quaternion.identity;
						toy.transform.localPosition = new Vector3(0f, 0f, 0f);
						
					}
					
					toysPanel.SetActiveRecursively(true);
				}
			}
		},(string msg) => {
			mFavorites = true;
		},null));
	}
	
	/// <summary>
	/// Shows the get-coin dialog in the toys panel. The first time it fetches the get_coin_str
	/// config and caches it, showing the dialog only when the reply holds a value. Later calls skip
	/// the request and build the dialog from the cached text.
	/// </summary>
	private void showGetCoin() {
		if (ConfigMgr.coinContentStr == null) {
			WeltelixAPI.Config.getConfigByName("get_coin_str", new RPC.Callback((string res,WebHeaderCollection headers) => {
			Debug.Log("showGetCoin:" + res);
			if (res != null && res.Length > 0) {
				var result = JsonUtil.DeserializeObject<GetAppStoreUrlResult>(res);
				if (result != null) {
				
					if (result.code == 0 && result.data != null && result.data.value != null){
						string contentStr = result.data.value;
						ConfigMgr.setCoinContentStr(contentStr);
						
						GameObject toy = Util.LoadPrefab("Prefab/NewUI2/GetCoinDialog");
						if (toy != null) {
							GetCoinInnerDialog mGetCoinInnerDialog = toy.GetComponent<GetCoinInnerDialog>();						    
							mGetCoinInnerDialog.setTarget(this.gameObject);
							
							toy.transform.parent = toysGrid.transform;
							toy.transform.localScale = new Vector3(1f, 1f, 1f);
							toy.transform.localRotation = Quaternion.identity;
							toy.transform.localPosition = new Vector3(0f, 0f, 0f);
						}
						
						toysPanel.SetActiveRecursively(true);
					}
				}
				
			}
			},(string res) => {
				Debug.Log("updateGetCoinStr error :" + res);
		    }
			));
		}else {
			GameObject toy = Util.LoadPrefab("Prefab/NewUI2/GetCoinDialog");
			if (toy != null) {
				GetCoinInnerDialog mGetCoinInnerDialog = toy.GetComponent<GetCoinInnerDialog>();
				
				mGetCoinInnerDialog.setTarget(this.gameObject);
				
				toy.transform.parent = toysGrid.transform;
				toy.transform.localScale = new Vector3(1f, 1f, 1f);
				toy.transform.localRotation = Quaternion.identity;
				toy.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			
			toysPanel.SetActiveRecursively(true);
		}
	}
}
