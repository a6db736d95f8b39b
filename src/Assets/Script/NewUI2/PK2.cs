/*
 * Runs the PK matching screen. Start registers this object as a Client listener, sends a begin
 * request for the current user and may open the PK ready guide. The response handlers update the
 * PlayRoom shared through PKManager, the opponent and the ready flags, then set mUpdate so the
 * next Update redraws both panels and the ready controls together. onStartPK moves to CatcherPK
 * through the loading scene.
 */
using System;

using UnityEngine;
using Thrift.Protocol;

public class PK2 : MonoBehaviour
{	
	
	public GameObject mPanelLeft;
	public GameObject mPanelRight;
	public GameObject mPanelSearch;
	
	public GameObject mGOLeftWin;
	public GameObject mGOLeftLose;
	public GameObject mGORightWin;
	public GameObject mGORightLose;
	
	public GameObject mGOLeftNickname;
	public GameObject mGORightNickname;
	
	public GameObject mGOTxtrLeftIcon;
	public GameObject mGOTxtrRightIcon;
	
	public GameObject mGOSprtLeftReady;
	public GameObject mGOBtnReady;
	public GameObject mGOSprtRightReady;
	
	public GameObject leftFigure;
	public GameObject rightFigure;
	
	private const string PK2_KEY = "PK2_KEY";
	
	/// <summary>
	/// Read by sendBeginPK: Money is sent as the player's stake, and Type 1 selects the test
	/// catcher type while any other value selects PK.
	/// </summary>
	public static int Money = 0;
	public static int Type = 0;
	
	private UserPKInfo mUserPKInfo;
	private Player mRightPlayer;
	private PlayRoom mPlayRoom;
	
	private bool mLeftReady = false;
	private bool mRightReady = false;
	
	/// <summary>
	/// Network callbacks only change state and set this flag; Update then redraws once per change.
	/// </summary>
	private bool mUpdate = true;
	
	// Use this for initialization
	void Start ()
	{
		mPanelRight.SetActiveRecursively (false);
		mUserPKInfo = UserManager.getUserPKInfo ();
		Client.registListener (PK2_KEY, gameObject, this);
		
		sendBeginPK ();
		showNewGuide ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mUpdate)
		{
			setupLeftPanel ();
			setupRightPanel ();
			setupReadyInfo ();
			mUpdate = false;
		}
	}
	
	private void setupLeftPanel()
	{
		NGUIUtil.setLblContent (mGOLeftNickname, UserManager.getUser ().nickname);
		
		ImageCache.get (gameObject, UserManager.getUser ().figureUrl, ((tt, tag) =>
		                {
			NGUIUtil.setTextureContent (mGOTxtrLeftIcon, tt);
		}));
		
		if (mUserPKInfo != null)
		{
			NGUIUtil.setLblContent (mGOLeftWin, mUserPKInfo.win + "");
			NGUIUtil.setLblContent (mGOLeftLose, mUserPKInfo.lose + "");
		}
		
		// VIP levels 0 to 4 each pick a frame sprite; any other value leaves leftFigure as it was.
		int vip = UserManager.getUserVip();
		if (vip == 0)
		{
			NGUIUtil.setSpriteContent(leftFigure, "figure_vip");
		}
		if (vip == 1)
		{
			NGUIUtil.setSpriteContent(leftFigure, "figure_vip1");
		}
		if (vip == 2)
		{
			NGUIUtil.setSpriteContent(leftFigure, "figure_vip2");
		}
		if (vip == 3)
		{
			NGUIUtil.setSpriteContent(leftFigure, "figure_vip3");
		}
		if (vip == 4)
		{
			NGUIUtil.setSpriteContent(leftFigure, "figure_vip4");
		}
	}
	
	private void setupRightPanel()
	{
		if (mRightPlayer != null)
		{
			ImageCache.get (gameObject, mRightPlayer.Figure, (tt, tag) =>
			                {
				NGUIUtil.setTextureContent (mGOTxtrRightIcon, tt);
			});
			NGUIUtil.setLblContent (mGORightNickname, mRightPlayer.Nickname);
			// A missing PkInfo shows 0 wins and 0 losses.
			NGUIUtil.setLblContent (mGORightWin, (mRightPlayer.PkInfo == null ? 0 : mRightPlayer.PkInfo.Win) + "");
			NGUIUtil.setLblContent (mGORightLose, (mRightPlayer.PkInfo == null ? 0 : mRightPlayer.PkInfo.Lose) + "");
			
			// Once true, the right ready flag stays true while an opponent is present; it is
			// cleared only when the opponent is null or by onReadyResponse.
			if (!mRightReady)
				mRightReady = PKManager.isRightReady (mPlayRoom);
		}
		else
		{
			mRightReady = false;
		}
		
		mPanelRight.SetActiveRecursively (!(mRightPlayer == null));
		mPanelSearch.SetActiveRecursively (mRightPlayer == null);
		mGOSprtRightReady.SetActiveRecursively (mRightReady);
		
		NGUIUtil.setSpriteContent (rightFigure, "figure_vip");
	}
	
	private void setupReadyInfo()
	{
		mGOSprtLeftReady.SetActiveRecursively (mLeftReady);
		mGOBtnReady.SetActiveRecursively (!mLeftReady);
	}
	
	
	/// <summary>
	/// Marks the local player ready before the server replies, so the ready button hides on the
	/// next frame; onReadyResponse later overwrites the flag with the server's view.
	/// </summary>
	public void doReady()
	{
		mLeftReady = true;
		mUpdate = true;
		
		sendReadyMessage ();
		
		if (UserManager.isNewGuide ())
		{
			stepPKGuide ();
		}
	}
	
	/// <summary>
	/// Also called from doReady during the guide, so pressing ready both marks the guide step and
	/// closes the guide dialog.
	/// </summary>
	public void stepPKGuide()
	{		
		NewGuide2.hadShown (NewGuide2.Keys.CatcherPK, NewGuide2.Field.CatcherPK1);
		ScenesManager2.dismissDialog ();
	}
	
	
	private void sendBeginPK()
	{
		RequestBeginPK req = new RequestBeginPK ();
		Player player = new Player ();
		User _user = UserManager.getUser ();
		player.Id = _user.id.Value;
		player.Nickname = _user.nickname;
		player.Figure = _user.figureUrl;
		player.Money = Money;
		player.Type = Type == 1 ? PKCatcherType.C_TYPE_TEST : PKCatcherType.C_TYPE_PK;
		req.Player = player;
		
		Client.sendMsg (req);
	}
	
	private void sendReadyMessage()
	{
		RequestReady req = new RequestReady ();
		Client.sendMsg (req);
	}
	
	public void onBeginPKResponse(BeginPKResponse resp)
	{
		Debug.Log ("$########################## onBeginPKResponse" + resp.Msg + "," + resp.Code);
		// A failed response changes nothing, so the search panel stays shown.
		if (resp.Code == ResponseCode.RES_SUCCESS)
		{
			mPlayRoom = resp.PlayRoom;
			PKManager.setPlayRoom (mPlayRoom);
			mRightPlayer = PKManager.getOtherPlayer ();
			
			mUpdate = true;
		}
	}
	
	public void onMatchingSuccess(MatchingSuccess resp)
	{
		Debug.Log ("onMatchingSuccess");
		mRightPlayer = resp.Player;
		mPlayRoom = resp.PlayRoom;
		mUpdate = true;
	}
	
	public void onReadyResponse(ReadyResponse resp)
	{
		if (resp.Code == ResponseCode.RES_SUCCESS)
		{
			// Both flags are recomputed from the response for the current user id, so either can
			// also turn false here.
			mLeftReady = (PKManager.isLeftReady (resp, UserManager.getUser ().id.Value));
			mRightReady = (PKManager.isRightReady (resp, UserManager.getUser ().id.Value));
			
			// go is only logged; the scene change happens in onStartPK.
			bool go = (mLeftReady && mRightReady);
			if (go)
			{
				Debug.Log ("readyPlay go catcher ..");
			}
			mUpdate = true;
		}
	}
	
	public void onPlayerExit(PlayerExit resp)
	{
		mPlayRoom = resp.Room;
		PKManager.setPlayRoom (mPlayRoom);
		// Clearing the opponent switches back to the search panel on the next frame and resets the
		// right ready flag there.
		mRightPlayer = null;
		mUpdate = true;
	}
	
	public void onStartPK(StartPK resp)
	{
		Debug.Log ("onStartPK");
		mPlayRoom = resp.PlayRoom;
		PKManager.setPlayRoom (resp.PlayRoom);
		
		LoadingScene.PrepareNext = true;
		LoadingScene.nextScene = "CatcherPK";
		SceneManager.GoToScene ("LoadingScene");
	}
	
	public void goBack()
	{
		Client.close ();
		ScenesManager2.goBack ();
	}
	
	public void showNewGuide()
	{
		// Opens the guide dialog only while the CatcherPK1 step is unseen and the guide is active;
		// a prefab that fails to load is skipped.
		if (NewGuide2.shouldShow (NewGuide2.Keys.CatcherPK, NewGuide2.Field.CatcherPK1))
		{
			GameObject gobjDialog = Util.LoadPrefab ("Prefab/NewGuide2/PkReadyGuide2");
			
			if (gobjDialog != null)
			{
				ScenesManager2.showDialog (gobjDialog, false);
			}
		}
	}
}
