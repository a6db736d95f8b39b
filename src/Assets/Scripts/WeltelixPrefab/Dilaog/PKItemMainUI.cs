/*
 * Each instance drives one row of the PK fight list from a FightInfo and the current user. Update
 * rebuilds the row whenever the mUpdate flag is set: it loads the opponent's avatar, writes the
 * status text and picks the action button. processClick acts on the fight's round, which means
 * starting, inviting, playing or pushing the opponent. Most successful server replies then call
 * updateFightInfo, which refetches the fight and sets the flag again. A horizontal swipe turns on
 * delete mode, in which removeFight deletes the fight on the server and the row destroys itself.
 */
using UnityEngine;
using System;
using System.Text;

public class PKItemMainUI : MonoBehaviour {
	
	public GameObject mGOFigure;
	public GameObject mGOTxt;
	public GameObject mGOBtn;
	public GameObject mGOBtnLabel;
	public GameObject mGODelBtn;
	public GameObject mGODelBtnLabel;
	public GameObject mGOTimePanel;
	public GameObject mGOLblTime;
	
	private FightInfo mFightInfo;
	private User mUser;
	/// <summary>
	/// In delete mode the delete button replaces the action button and processClick does nothing.
	/// </summary>
	private bool mShowDelBtn;
	
	/// <summary>
	/// The flag starts true so the first Update after setFightInfo builds the row.
	/// </summary>
	private bool mUpdate = true;
	private string mName;
	
	public string Name{
		get{return mName;}
		set{ mName = value;}
	}
	
	
	public bool NeedUpdate{
		get{return mUpdate;}
		set{ mUpdate = value;}
	}
	
	public void setFightInfo(FightInfo info)
	{
		mFightInfo = info;
		mUser = UserManager.getUser();	
	}
	
	/// <summary>
	/// This is the ImageCache.get callback. Each call makes a new Unlit/Transparent Colored
	/// material holding the avatar.
	/// </summary>
	public void setFigureImg(Texture2D texture, object tag)
	{
		if(mGOFigure != null && texture != null){
			UITexture tx = mGOFigure.GetComponent<UITexture>();
			tx.material = new	Material(Shader.Find("Unlit/Transparent Colored"));
			tx.material.mainTexture = texture;
		}
	}

	/// <summary>
	/// It returns the other player's name: userNickname when the user is the peer, otherwise
	/// peerNickname.
	/// </summary>
	private string getShowName(){
		if(mFightInfo.peerId == mUser.id){
			return mFightInfo.userNickname;
		}
		return mFightInfo.peerNickname;
	}
	
	
	/// <summary>
	/// The label has a first line for the last action and a second line saying whose turn it is.
	/// Names are wrapped in NGUI colour markup from [fd0003] to [-]. A DELETED fight shows only the
	/// deletion line and hides the time panel.
	/// </summary>
	public void setTxt(int round){
		if (mGOTxt != null){
			StringBuilder sb = new StringBuilder();
			StringBuilder sb_1 = new StringBuilder();
			StringBuilder sb_2 = new StringBuilder();
			if (mFightInfo.status == Constants.FightStatus.DELETED)
            {
                sb.Append("[fd0003]").Append(getShowName()).Append("[-]").Append(" 删除了PK");
				mGOTimePanel.SetActiveRecursively(false);
            }
			else{
				string peerName = mUser.id.Equals(mFightInfo.userId) ? mFightInfo.peerNickname : mFightInfo.userNickname;
				switch (round){
					case Constants.FightStatus.INIT:
						string timeStamp = getTimeStr(mFightInfo.updateDate);
						if(timeStamp != null && timeStamp.Length > 0){
							mGOTimePanel.SetActiveRecursively(true);
							NGUIUtil.setLblContent(mGOLblTime, timeStamp);
						}else{
							mGOTimePanel.SetActiveRecursively(false);
						}
					
						sb_1.Append("向").Append("[fd0003]").Append(peerName).Append("[-]").Append("发出PK邀请").Append("\n");
						break;
					case Constants.FightStatus.INVITE:
						sb_1.Append("邀请").Append("[fd0003]").Append(peerName).Append("[-]").Append("\n");
						mGOTimePanel.SetActiveRecursively(false);
						break;
					default:
						string timeStamp_1 = getTimeStr(mFightInfo.updateDate);
						if(timeStamp_1 != null && timeStamp_1.Length > 0){
							mGOTimePanel.SetActiveRecursively(true);
							NGUIUtil.setLblContent(mGOLblTime, timeStamp_1);
						}else{
							mGOTimePanel.SetActiveRecursively(false);
						}
					
						// A round above 1 gives the line about a clipped doll, and round 1 gives
						// the line about a PK request.
						if(isMyTurn(round)){
							if(round > 1){
								sb_1.Append("[fd0003]").Append(peerName).Append("[-]")
									.Append(" 夹了你的娃娃").Append("\n");
							}else{
								sb_1.Append("[fd0003]").Append(peerName).Append("[-]")
									.Append(" 向你发起PK请求").Append("\n");
							}
							sb_2.Append("轮到你夹");
						}else{
							if(round > 1){
								sb_1.Append("你夹了").Append("[fd0003]").Append(peerName).Append("[-]").Append("的娃娃").Append("\n");
							}else{
								sb_1.Append("你向").Append("[fd0003]").Append(peerName).Append("[-]").Append("发起PK请求").Append("\n");
							}
							sb_2.Append("现在等他夹你");
						}
					break;
				}	
			}
				
			sb.Append(sb_1.ToString()).Append(sb_2.ToString());
			UILabel label = mGOTxt.GetComponent<UILabel>();
			if(label != null)
				label.text = sb.ToString();
		}
	}

    /// <summary>
    /// FightInfo decides the turn from the stored user's id, and .Value throws if that id is null.
    /// </summary>
    private bool isMyTurn(int round)
    {
        return mFightInfo.isMyTurn(mUser.id.Value);
    }


    private void showDelBtn(bool show)
    {
	
        mGOBtn.SetActiveRecursively(!show);
        mGODelBtn.SetActiveRecursively( show);
    }


    public void setBtn(int round) {
        if (mGOBtn != null)
        {
            UISprite label = mGOBtnLabel.GetComponent<UISprite>();
            if (label == null)
            {
                return;
            }
           
            // The action button is restored first, so leaving delete mode brings it back on the
            // next rebuild.
            showDelBtn(false);
            // A REMOVED fight shows the delete button even when delete mode is off.
            if (mFightInfo.status == Constants.FightStatus.REMOVED || mShowDelBtn)
            {
                UISprite delLabel = mGODelBtnLabel.GetComponent<UISprite>();
                delLabel.spriteName = "shan";
                showDelBtn(true);
            }
            else {
                switch (round)
                {
                    case Constants.FightStatus.INIT:
                        mGOBtn.SetActiveRecursively(true);
                        label.spriteName=  "pk";
                        break;
                    case Constants.FightStatus.INVITE:
                        mGOBtn.SetActiveRecursively(true);
                        label.spriteName = "yq";
                        break;
                    default:
                        if (isMyTurn(round))
                        {
                            mGOBtn.SetActiveRecursively(true);
                            label.spriteName = "jia";
                        }
                        else
                        {
                            // With the default 1200000 ms, a push made 15 minutes ago (900000 ms)
                            // hides the button, and one made 25 minutes ago shows it.
                            if (Util.getCurrentTimeInMilliseconds() - mFightInfo.lastPushDate > Constants.FightStatus.MIN_PUSH_TIME)
                            {
                                mGOBtn.SetActiveRecursively(true);
                                label.spriteName = "cui";
                            }
                            else
                            {
                                mGOBtn.SetActiveRecursively(false);
                            }
                        }
                        break;
                }
            }
        }
         
    }
	
	/// <summary>
	/// The avatar comes from the opponent's side; an empty URL skips loading.
	/// </summary>
	public void createContent(){
		if(mFightInfo == null){
			return;
		}
			
		string figureUrl;
		if(mUser.id == mFightInfo.userId){
			figureUrl = mFightInfo.peerFigureUrl;
		}else{
			figureUrl = mFightInfo.userFigureUrl;
		}
			
		if(figureUrl != null && figureUrl.Length > 0){
			ImageCache.get(this.gameObject, figureUrl, setFigureImg);
		}
		
		setTxt(mFightInfo.round);
		setBtn(mFightInfo.round);
	}
	
	
	/// <summary>
	/// The age is truncated to whole units. A time of 0, an age under one minute, or a future time
	/// gives the just-now text. 5400000 ms (1.5 h) gives 1 hour, and 90000000 ms gives 1 day.
	/// </summary>
	public string getTimeStr(long time){
		long dura = Util.getCurrentTimeInMilliseconds() - time;
		if(time == 0 || dura < 60 * 1000){
			return "刚刚";
		}else if(dura < 60 * 60 * 1000){
			return dura / (60 * 1000) + "分钟前";
		}else if(dura < 24 * 60 * 60 * 1000){
			return dura / (60 * 60 * 1000) + "小时前";
		}else{
			return dura / (24 * 60 * 60 * 1000) + "天前";
		}
	}
	/// <summary>
	/// The delete button is hidden before the request, and the row is destroyed only when the
	/// server answers with code 0.
	/// </summary>
	public void removeFight()
	{
		if(mShowDelBtn){
			doRemoveFight();
		}
	}
	
	private void doRemoveFight()
	{
		if(mGODelBtn != null){
			mGODelBtn.SetActiveRecursively( false);
		}
		
		WeltelixAPI.Play.removeFight(
			mFightInfo.id, new RPC.Callback(null, delegate(string res, System.Net.WebHeaderCollection headers){
				if(res != null && res.Length > 0){
					Result result = JsonUtil.DeserializeObject<Result>(res);
					if(result.code == 0){
						destorySelf();
					}
				}
			}, null, null)
		);
	}
	
	public void processClick()
	{	
		if(mFightInfo == null || mShowDelBtn){
			return;
		}
		
		// The button is hidden at once to block repeated clicks until a later rebuild picks it
		// again.
		if(mGOBtn != null){
			mGOBtn.SetActiveRecursively( false);
		}
		
		switch (mFightInfo.round){
			case Constants.FightStatus.INIT:
				WeltelixAPI.Play.initFight(mFightInfo.peerId, 
				new RPC.Callback(null, 
									delegate(string res, System.Net.WebHeaderCollection headers) {
										if (res != null && res.Length > 0) {
											ResultTemplate<FightInfo> result = JsonUtil.DeserializeObject<ResultTemplate<FightInfo>>(res);
											
											// On success the local copy moves to round 1 with
											// status BEGIN and takes the server's id and creation
											// time. lastPushDate is set to now, which keeps the
											// push button hidden for MIN_PUSH_TIME.
											if (result.code == 0){
												FightInfo info = result.data;
												if(info != null){
													mFightInfo.round = 1;
													mFightInfo.status = Constants.FightStatus.BEGIN;
													mFightInfo.id = info.id;
													mFightInfo.createDate = info.createDate;
													mFightInfo.updateDate = info.createDate;
													mFightInfo.lastPushDate = Util.getCurrentTimeInMilliseconds();
												}
												mUpdate = true;
												updateFightInfo();
											}
											
											// Code 4000 shows the server's message as a toast, or
											// a fixed fallback text when the message is empty.
											if (result.code == 4000)
											{
												string err = "对方PK功能未解锁，无法接受PK";
												
												if (result.msg != null && result.msg.Length > 0)
												{
													err = result.msg;
												}
												
												ScenesManager.showToast(err, "xiaoxiong_2");
											}
										}
									}, null, null)
				);
				break;
			// The invite is sent by the opponent's nickname with a fixed binding type. Success
			// removes the row, and failure shows the error message as a toast.
			case Constants.FightStatus.INVITE:
				// PK 请求
				WeltelixAPI.Social.inviteFirend(mFightInfo.peerNickname, Constants.Binding.TYPE_WEIBO, 
					new RPC.Callback(null, 
										delegate(string res, System.Net.WebHeaderCollection headers) {
											destorySelf();
										}, 
										delegate(string msg) {
											ScenesManager.showToast(msg, "xiaoxiong_2");
										}, null)
				);
				break;
			default:
				if(isMyTurn(mFightInfo.round)){
					// The round and push time change locally before leaving. LoadingScene's static
					// fields are filled before the scene change so they are in place when
					// LoadingScene loads.
					mFightInfo.round++;
					mFightInfo.lastPushDate = Util.getCurrentTimeInMilliseconds();
					mUpdate = true;
					updateFightInfo();
					LoadingScene.nextScene = "CatcherPK";
					LoadingScene.fightInfo = mFightInfo;
					SceneManager.GoToScene("LoadingScene");
				}else{
					// This uses the same interval rule that setBtn uses to show the push button.
					if(Util.getCurrentTimeInMilliseconds() - mFightInfo.lastPushDate > Constants.FightStatus.MIN_PUSH_TIME){
						WeltelixAPI.Play.pushFight(mFightInfo.id, 
						new RPC.Callback(null, 
											delegate(string res, System.Net.WebHeaderCollection headers) {
												if (res != null && res.Length > 0) {
													Result result = JsonUtil.DeserializeObject<Result>(res);
													if (result.code == 0){
														mFightInfo.lastPushDate = Util.getCurrentTimeInMilliseconds();
														mFightInfo.push++;
														mUpdate = true;
														updateFightInfo();
													}else if(result.msg != null && !"false".Equals(result.msg.ToLower())){
														ScenesManager.showToast(result.msg, "xiaoxiong_2");
													}
												}
											}, null, null)
						);
					}
				}
				break;
		}
	}
	
	private void destorySelf()
	{
		// The row is detached first because Destroy takes effect later; otherwise the grid's
		// repositioning would still count this row.
		this.gameObject.transform.parent = null;
		GameObject.Find("list").GetComponent<UIGrid>().repositionNow = true;
		
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	
	void Start() {
		UIEventListener myEventListener = this.gameObject.GetComponent<UIEventListener>();
        if (myEventListener != null)
        {
            myEventListener.onDrag = onDrag;
        }
	}
	
	
	/// <summary>
	/// The drag is ignored when the user is the peer and pusher is true, or when the peer is
	/// someone else and pusher is false. Once push reaches MinPush, a swipe of at least 20 units
	/// right turns delete mode on and 20 left turns it off. Vertical movement of 5 or more cancels
	/// both.
	/// </summary>
	void onDrag(GameObject go, Vector2 delta){
		if((mFightInfo.peerId == mUser.id && mFightInfo.pusher) ||
			(mFightInfo.peerId != mUser.id && !mFightInfo.pusher)){
			return;
		}
		
		if(mFightInfo.push >= Constants.FightStatus.MinPush){
			if(delta.x >= 20f && Mathf.Abs(delta.y) < 5f){
				if(mShowDelBtn){
					return;
				}
				
				mShowDelBtn = true;
			}
			
			if(delta.x <= -20f && Mathf.Abs(delta.y) < 5f){
				if(!mShowDelBtn){
					return;
				}
				
				mShowDelBtn =false;
			}
            // Every drag in this branch asks for a rebuild, whether or not a swipe matched.
            mUpdate = true;
		}
	}
	
	/// <summary>
	/// The local FightInfo is replaced by the server copy, so local edits such as the advanced
	/// round give way to server values. An empty body or a non-zero code leaves it unchanged.
	/// </summary>
	private void updateFightInfo()
	{
		WeltelixAPI.Play.getFight(mFightInfo.id, 
		new RPC.Callback(null, 
							delegate(string res, System.Net.WebHeaderCollection headers) {
								if (res != null && res.Length > 0) {
									ResultTemplate<FightInfo> result = JsonUtil.DeserializeObject<ResultTemplate<FightInfo>>(res);
									if (result.code == 0){
										FightInfo info = result.data;
										if(info != null){
											mFightInfo = info;
											mUpdate = true;
										}
									}
								}
							}, null, null)
		);
	}
	/// <summary>
	/// The row is rebuilt at most once per frame, and only after setFightInfo has supplied both the
	/// fight and the user.
	/// </summary>
	void Update () {
		if(mUpdate && mFightInfo != null && mUser != null){
			createContent();
			mUpdate = false;
		}
	}
}
