/*
 * Runs a head-to-head claw round on top of the Catcher base. Start reads the room and both players
 * from PKManager. With a room, it fills the top panel and starts a countdown whose expiry sends
 * RequestEndPK. With no room but a set fightInfo, it runs a fight round through the play API
 * instead. Awake registers this object with Client under a fixed key and OnDestroy removes it
 * again. onCatchToyResponse refreshes both scores, and onEndPKResponse picks the win, draw or loss
 * display and adjusts the stake. A dropped toy is sent to the server as RequestCatchToy, or in a
 * fight it ends the round and shows the toy and then the score card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PKCatcher : Catcher
{
    # region Message
    /// <summary>
    /// Awake and OnDestroy use the same key, so the listener is removed under the name it was
    /// registered with.
    /// </summary>
    private const string Client_Listener_Key = "PKCatcherClientListener";

    /// <summary>
    /// Never assigned here. When it is non-null and there is no room, Start selects fight mode.
    /// </summary>
    public static FightInfo fightInfo;
    #endregion

    #region UI Components
    public GameObject icon1;
    public GameObject labelName1;
    public GameObject labelTime;
    public GameObject icon2;
    public GameObject labelName2;

    public GameObject topPanel;
    public GameObject resultPanel;
    public GameObject pkResultPanel;	
	public GameObject resultLblScore1;
	public GameObject resultLblScore2;
	
	public GameObject lblScore1;
	public GameObject lblScore2;
	public GameObject mGOSprtWinOrLose;
	public GameObject mGOLblWinContent;
	public GameObject mGOSprtIcon;
	
    #endregion

    #region Biz
    private long mStartTime;
    private long mTimeTotal;
    private bool mCatchStarted = false;

    private PlayRoom mPlayRoom = null;
    private Player mSelf = null;
    private Player mOther = null;

    public PKTimeCountdown mPKTimeCountdown;
    /// <summary>
    /// Once true, OnGUI stops drawing the controls and the catch button. It is set by the end
    /// response, by a fight-mode drop and by a missed fight catch.
    /// </summary>
    private bool mPKStop = false;
    private bool mIsFight = false;
    #endregion

    #region MonoBhv
    void Awake()
    {
        Client.registListener(Client_Listener_Key, gameObject, this);
    }
    void OnDestroy()
    {
        Client.unRegistListener(Client_Listener_Key);
    }

    void Start()
    {
        mPlayRoom = PKManager.getPlayRoom();
        mSelf = PKManager.getSelfPlayer();
        mOther = PKManager.getOtherPlayer();

        // The state is set before anything else so that OnGUI can draw the controls. SetGameState
        // ignores the call if the state is already USER_CONTROL.
        SetGameState(GameState.USER_CONTROL);

        // Without a room, neither the top panel nor the countdown runs, so timeUp never fires in
        // fight mode.
        if (mPlayRoom != null)
        InitPanel();
        InitControls(true);
        StartCoroutine(EnableClawWithDelay(3.0f));

		getToys();
        // Fight mode needs no room and a fightInfo. The enterLevel reply requested just above
        // arrives later and does not depend on this flag.
        mIsFight = mPlayRoom == null && fightInfo != null;
        if (mIsFight)
            WeltelixAPI.Play.beginFightRound(fightInfo.id, null);
    }

    private IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(60);
        EndTimer();
    }

    /// <summary>
    /// The claw is dropped automatically only while the player is still steering. After a manual
    /// drop the state is no longer USER_CONTROL.
    /// </summary>
    private void EndTimer()
    {
        // no drop coin if user has dropped catcher
        if(mGameState == GameState.USER_CONTROL)
        {
            SetGameState(GameState.DROP_CATCHER);
        }
    }
    
	public void getToys()
	{
		int toyCategory = 0;
		int toySerieNo = 0;
		// Category and series are always 0. On code 0, the level's toys replace the current set
		// and start loading. On code 3001, the server's message is shown as a toast. Unparsable
		// replies and other codes do nothing.
		WeltelixAPI.Play.enterLevel(toyCategory, toySerieNo, new RPC.Callback(delegate{}, delegate(string res, System.Net.WebHeaderCollection headers) {
			EnterLevelResult elr = JsonUtil.DeserializeObject<EnterLevelResult>(res);
			if(elr == null)
			{
				return;
			}
			
			if(elr.code != null && elr.code == 0)
			{
				LevelConfig levelConfig = JsonUtil.DeserializeObject<LevelConfig>(elr.data.level.config);
				CatcherConfig catcherConfig = elr.data.catcherConfig;
				if(levelConfig.catchCost == null)
					levelConfig.catchCost = 1;
				
				// The old toys are cleared before the new ones are added, so toys from an earlier
				// level do not remain.
				ClearAllToys();
				AddToys(elr.data.toys, elr.data.toyInfos);
				StartCoroutine(LoadToys());
			}
			else if(elr.code != null && elr.code == 3001)
			{
					ShowToast(elr.msg, "xiaoxiong_2");
			}
		}, delegate{}, delegate{}));
	}
    
    public void onCatchToyResponse(CatchToyResponse resp)
    {
        Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@: CatchToyResponse " + resp + " : " + resp.Room);
        // The room is stored first, so the score labels read the updated players from PKManager.
        PKManager.setPlayRoom(resp.Room);
			
		NGUIUtil.setLblContent(lblScore1, PKManager.getSelfPlayer().Score + "");
		NGUIUtil.setLblContent(lblScore2, PKManager.getOtherPlayer().Score + "");
    }

    public void onEndPKResponse(EndPKResponse resp)
    {
        // The controls stop before the result is shown.
        mPKStop = true;
        PKManager.setPlayRoom(resp.Room);

		string content = string.Empty;
		string sprtWinOrLose = "pk-lost";
		string sprtIcon = "pk-gold";
		// PKManager.isMeWin decides a win. Otherwise equal scores count as a draw and anything
		// else as a loss. Type 0 uses the gemstone sprite and adjusts the account by 5. Type 1
		// uses the gold sprite and makes no account call here. Any other type leaves the text
		// empty and the gold sprite.
		if (PKManager.isMeWin(resp.Room)) {
			if (PK2.Type == 0) {
				content = "你赢得对方5钻石";
				sprtIcon = "pk-gemstone";
                WeltelixAPI.Account.addExpense(5, "PK赢5钻石", null);
            }
			if (PK2.Type == 1) {
				content = "你赢得对方20金币";
				sprtIcon = "pk-gold";
			}
			sprtWinOrLose = "pk-win";
		} else if (resp.Room.Player1.Score == resp.Room.Player2.Score) {
			if(PK2.Type == 0)
				sprtIcon = "pk-gemstone";
			if(PK2.Type == 1)
				sprtIcon = "pk-gold";

			content = "没分出胜负，再来一局吧！";
			sprtWinOrLose = "pk-draw";
		} else {
			if (PK2.Type == 0) {
				content = "你输给对方5钻石";
				sprtIcon = "pk-gemstone";
                WeltelixAPI.Account.decreaseExpense(5, "PK输5钻石", null);
			}
			if (PK2.Type == 1) {
				content = "你输给对方20金币";
				sprtIcon = "pk-gold";
			}
			sprtWinOrLose = "pk-lost";
		}

		NGUIUtil.setLblContent(mGOLblWinContent, content);
		NGUIUtil.setSpriteContent(mGOSprtIcon, sprtIcon);
		NGUIUtil.setSpriteContent(mGOSprtWinOrLose, sprtWinOrLose);
		pkResultPanel.SetActiveRecursively(true);

        // Refreshes the cached account after the possible expense change above.
        UserManager.updateAccount(null);
    }

    #endregion

    #region Panels
    private void InitPanel()
    {
        InitTopPanel();
        // PKTimeCountdown treats TimeInterval as milliseconds and subtracts the elapsed
        // milliseconds from it.
        mPKTimeCountdown.startCountdown(labelTime, mPlayRoom.TimeInterval, timeUp);
    }


    /// <summary>
    /// This only asks the server to end the round. The result display waits for onEndPKResponse.
    /// </summary>
    public void timeUp()
    {
        var msg = new RequestEndPK();
        Client.sendMsg(msg);
        return;
    }


    private void InitTopPanel()
    {
        Debug.Log("+++++++++++++++++ " + mSelf + " ++++++++++++++++++ " + mOther);
        //nickname
        NGUIUtil.setLblContent(labelName1, mSelf.Nickname);
        NGUIUtil.setLblContent(labelName2, mOther.Nickname);

        //user icon
        ImageCache.get(gameObject, mSelf.Figure, setPlayerFigure, icon1);
        ImageCache.get(gameObject, mOther.Figure, setPlayerFigure, icon2);
    }

    public void setPlayerFigure(Texture2D txtr, object tag)
    {
        // tag must be a GameObject. InitTopPanel passes icon1 or icon2.
        GameObject gameobj = (GameObject)tag;
        NGUIUtil.setTextureContent(gameobj, txtr);
    }


    private bool checkReady()
    {
        if (mIsReady)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Draws nothing while the result panel is active. The controls appear only in USER_CONTROL,
    /// once ready, and before the round is stopped.
    /// </summary>
    void OnGUI()
    {
        if (resultPanel.active)
        {
            return;
        }
        if (mGameState == GameState.USER_CONTROL)
        {
            if (mIsReady)
            {
                if (!mPKStop)
                {
                    // A negative direction means no input and is left as it is. Otherwise it is
                    // turned relative to the camera. The +1 shift maps -1 to slot 0 and direction
                    // 0 to slot 1, so the control arrays hold one extra entry.
                    int i = mMotionControl.direction;
                    if (i >= 0)
                    {
                        i = (int)mCameraControl.GetRelativeDirection((MotionControl.Direction)i);
                    }
                    i += 1;
                    GUI.DrawTexture(mControlPanel.controlRects[i], mControlPanel.controlStyles[i].normal.background);

                    GUI.DrawTexture(mControlPanel.motionPanelRect, mControlPanel.motionPanelStyle.normal.background);

                    if (GUI.Button(mControlPanel.btnCatchRect, string.Empty, mControlPanel.btnCatchStyle))
                    {
                        // A press counts only when the base allows the claw to move and mIsReady
                        // is set. Entering DROP_CATCHER starts the catch.
                        if (mCanMoveCatcher && checkReady())
                        {

                            AudioMgr.StopSoundBackground(gameObject);
                            PlaySoundEffectCatchStart();
                            mCatchStarted = true;
                            SetGameState(GameState.DROP_CATCHER);
                        }
                    }
                    
                }
            }
        }
    }
    #endregion

    #region GameState
    private void SetGameState(GameState gs)
    {
        // A repeated state is ignored, so StartCatch runs only on a change into DROP_CATCHER.
        if (gs == mGameState)
        {
            return;
        }
        switch (gs)
        {
            case GameState.WAIT: break;
            case GameState.DROP_COIN: break;
            case GameState.USER_CONTROL: break;
            case GameState.DROP_CATCHER:
                StartCatch();
                break;
            default: break;
        }
        mGameState = gs;
    }
    #endregion

    #region Event Response
    void LateUpdate()
    {
    }

    private void OnToyDropDetected(Toy t)
    {
        if (t == null)
        {
            return;
        }
        // Fight mode ends the round with the toy id as its result and shows the toy here. Room
        // mode leaves scoring to the server.
        if (mIsFight)
        {
            mPKStop = true;
            WeltelixAPI.Play.endFightRound(fightInfo.id, t.id.Value + string.Empty, null);
            ShowCatchResult(t);
            return;
        }
        ReportToServer(t);
    }

    public void ReportToServer(Toy t)
    {
        // A toy without level info is not reported. Only the star level and the client time are
        // sent, not the toy id.
        ToyInfo info = GetToyInfo(t.id.Value);
        if (info == null)
        {
            return;
        }
        
        Client.sendMsg(new RequestCatchToy()
            {
                ToyLvl = t.star.Value,
                UpdateTime = TimeUtil.currentTimeMillis()
            });
        
        Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@: ReportToServer " + t.star);
    }

    private void ShowCatchResult(Toy t)
    {
        Toy toy = GetToy(t.id.Value);
        ToyInfo toyInfo = GetToyInfo(t.id.Value);
        if (toy == null || toyInfo == null)
        {
            return;
        }
        // This flag makes OnCatchFinished skip the fail path and adds one to the user's score on
        // the vs card.
        mIsCatched = true;

        PKCatcherResult r = resultPanel.GetComponent<PKCatcherResult>();
        // ShowVsResult is the close listener, so the score card appears when the toy panel is
        // closed.
        r.showToy(this, toy, toyInfo, fightInfo, ShowVsResult);
        PlaySoundEffectShowToyUp();
        
        // Background music resumes after 12 seconds.
        UnityUtil.DelayedCall(this, 12.0f, AudioMgr.PlaySoundBackground, gameObject, "bg");
    }
    #endregion

    
    public void ShowVsResult()
    {
        // Hides the round UI and fills pkResultPanel from fightInfo. onEndPKResponse also uses
        // this panel.
        topPanel.SetActiveRecursively(false);
        resultPanel.SetActiveRecursively(false);
        pkResultPanel.SetActiveRecursively(true);
        PKVsResult r = pkResultPanel.GetComponent<PKVsResult>();
        r.UpdateUI(fightInfo, mIsCatched);
    }

    public void OnCatchFinished()
    {
        // Only a miss does anything: the fail sound plays, music returns after 3 seconds and the
        // state goes back to USER_CONTROL. In fight mode, a miss ends the round with an empty
        // result and shows the score card at once.
        if (mIsCatched == false)
        {
            PlaySoundEffectCatchFail();
            UnityUtil.DelayedCall(this, 3.0f, AudioMgr.PlaySoundBackground, gameObject, "bg");
            SetGameState(GameState.USER_CONTROL);
            mCameraControl.Noop();
            if (mIsFight)
            {
                mPKStop = true;
                WeltelixAPI.Play.endFightRound(fightInfo.id, string.Empty, null);
                ShowVsResult();
            }
        }
    }

    public void Close()
    {
        pkResultPanel.SetActiveRecursively(false);
        // Both statics are set before the scene change, so that the loading scene and Scenes2 can
        // read them.
        LoadingScene.nextScene = "Main2";
        Scenes2.ReturnPage = "Prefab/NewUI2/PK2";
        SceneManager.GoToScene("LoadingScene");
    }
}
