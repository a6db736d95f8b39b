/*
 * Drives one row of a friend-search result. Once setWrappedUser attaches a user, the next Update
 * draws the name label and action sprite once, picking one of two layouts from the user's status.
 * A click then calls a server or platform action chosen by the same status and by the bind type.
 * On success the action sprite is swapped for a mark. The mUpdate flag links these steps:
 * setWrappedUser and updateIndex raise it and Update clears it after drawing, so the row redraws
 * only after new data arrives. A successful PK request also asks the scene object named PKList to
 * invalidate its items.
 */
using System;
using UnityEngine;

public class FindPKResultItem : MonoBehaviour {

    public GameObject mGOLblName;

    public GameObject mGOSprtZi;

    public GameObject mGOSprtMark;

    /// <summary>
    /// Every label and click decision is read from this; Update draws nothing until setWrappedUser
    /// fills it.
    /// </summary>
    private WarppedFindUser mWarppedUser;

    private GameObject mParent;

    private int mIndexInParent;

    /// <summary>
    /// Starts true so the first Update after a user is attached draws the row; it goes back to
    /// false once the row is drawn.
    /// </summary>
    private bool mUpdate = true;


    /// <summary>
    /// Looks the list up by name with GameObject.Find on every read, so it returns null when no
    /// active object named PKList exists; the caller checks for that.
    /// </summary>
    public GameObject GetPKList {
	    
		get {
            return GameObject.Find("PKList");
		}
	}

    void Start()
    {
        // The mark starts hidden and is shown only after a successful invite or PK request in
        // btnClick.
        if (mGOSprtMark != null)
        {
            mGOSprtMark.SetActiveRecursively(false);
        }
    }

	/// <summary>
	/// Attaches the row to its grid parent and data; raising mUpdate makes the next Update redraw
	/// with the new user.
	/// </summary>
	public void setWrappedUser(GameObject go,WarppedFindUser user,int index)
    {
        this.mParent = go;
        this.mIndexInParent = index;
        this.mWarppedUser = user;
        this.mUpdate = true;
    }

    /// <summary>
    /// Only records the new position and requests a redraw; the drawn labels do not include the
    /// index.
    /// </summary>
    public void updateIndex(int index)
    {
        this.mIndexInParent = index;
        this.mUpdate = true;
    }

    void Update()
    {
        if(mUpdate && mWarppedUser != null)
        {
            setIconImg();
            // Status -4 gets the PK sprites and a nickname-first label; every other status falls
            // to default and gets the invite sprites.
            switch(mWarppedUser.status)
            {
                default:
                    {
                        NGUIUtil.setSpriteContent(this.mGOSprtZi, "lbl_yq_1");
                        NGUIUtil.setClickedIcon(mGOSprtZi, "lbl_yq_2");
                        String name = mWarppedUser.name;
                        if (name == null || name.Length <= 0) {
                            name = mWarppedUser.nickname;
                        }
                        // Example: an empty name, nickname "abc" and bindId "123" give the label
                        // "abc    123".
                        NGUIUtil.setLblContent(this.mGOLblName, name+"    "+mWarppedUser.bindId);
                        mUpdate = false;
                        break;
                    }
                case -4:
                    {
                        NGUIUtil.setSpriteContent(this.mGOSprtZi, "lbl_pk_1");
                        NGUIUtil.setClickedIcon(this.mGOSprtZi, "lbl_pk_2");
                        String name = mWarppedUser.nickname;
                        // Example: nickname "abc" and name "xy" give "abc(xy)"; with an empty name
                        // the label is just the nickname.
                        if (mWarppedUser.name != null && mWarppedUser.name.Length > 0) {
                            name = name + "(" + mWarppedUser.name + ")";
                        }
                        NGUIUtil.setLblContent(this.mGOLblName, name);
                        mUpdate = false;
                        break;
                    }
            }
        }
    }

    public void setIconImg()
    {
        if(mWarppedUser == null)
        {
            return;
        }
    }

    public void btnClick()
    {
        // Mirrors the switch in Update so the action matches the sprite shown: status -4 starts a
        // PK, and any other status sends an invite chosen by bind type.
        switch(mWarppedUser.status)
        {
            default:
                {
                    if (mWarppedUser.bindType == Constants.Binding.TYPE_WEIBO) {

                        // The callback runs when the server replies; even on an empty reply it
                        // disables the button and replaces the sprite with the mark, so this row
                        // sends the invite once.
                        WeltelixAPI.Social.inviteFirend(mWarppedUser.nickname, Constants.Binding.TYPE_WEIBO, new RPC.Callback(null, (res, headers) => {
                            if (res != null && res.Length > 0) {
                                Result result = JsonUtil.DeserializeObject<Result>(res);
                                String msg = result.msg;
                                // A missing message or a plain "ok" (any case, surrounding spaces
                                // ignored) is replaced by the fixed success text before the toast.
                                if (msg == null || msg.Length <= 0 || "ok".Equals(msg.Trim().ToLower())) {
                                    msg = "邀请成功";
                                }
                                ScenesManager.showToast(msg, "xiaoxiong_2");
                            }
                            NGUIUtil.unableBtn(this.mGOSprtZi);
                            this.mGOSprtZi.SetActiveRecursively(false);
                            this.mGOSprtMark.SetActiveRecursively(true);
                            
                        }, (msg) => {
                            // On failure only the toast is shown; the button stays enabled, so the
                            // invite can be tried again.
                            ScenesManager.showToast(msg, "xiaoxiong_2");
                        }, null));
                    }
                    if (mWarppedUser.bindType == Constants.Binding.TYPE_PHONE) {
                        Debug.Log("Invite friend here");
                        bool sendSms = Platform.callAndroid<bool>("sendSms", new object[]{mWarppedUser.bindId, "Test Sms"});
                        Toast.showToast(gameObject, sendSms ? "Success" : "Failure", "xiaoxiong");                        
                    }
                    break;
                }
            case -4:
                {
                    // No request is sent when the id is -1.
                    if (mWarppedUser.id == -1) {
                    } else {
                        WeltelixAPI.Play.initFight(mWarppedUser.id, new RPC.Callback(null, (res, headers) => {
                            if (res != null && res.Length > 0) {
                                Result result = JsonUtil.DeserializeObject<Result>(res);
                                if (result != null) {
                                    String msg = result.msg;
                                    // Only code 0 with a non-empty message disables the button and
                                    // refreshes the PK list; a code 0 reply with an empty message
                                    // changes nothing on screen.
                                    if (result.code == 0) {
                                        if (msg != null && msg.Length > 0) {
                                            NGUIUtil.unableBtn(this.mGOSprtZi);
                                            this.mGOSprtZi.SetActiveRecursively(false);
                                            this.mGOSprtMark.SetActiveRecursively(true);
                                            if (GetPKList != null)
                                            {
                                                // The list is refreshed only when both the PKList
                                                // object and its component are present.
                                                PKList list = GetPKList.GetComponent<PKList>();
                                                if (list != null)
                                                {
                                                    list.invalidateItems();
                                                }
                                            }
                                            // The toast is skipped when the message is just "ok",
                                            // because the mark already shows the result.
                                            if (!"ok".Equals(msg.Trim().ToLower())) {
                                                ScenesManager.showToast(msg, "xiaoxiong_2");
                                            }
                                        }
                                    } else if (result.code == 4000) {
                                        // Fallback text, used when the server answers code 4000
                                        // without its own message.
                                        String disableMsg = "对方PK功能未解锁，无法接受PK";
                                        if (result.msg != null && result.msg.Length > 0) {
                                            disableMsg = result.msg;
                                        }
                                        ScenesManager.showToast(disableMsg, "xiaoxiong_2");
                                    } else {
                                        if (msg != null) {
                                            ScenesManager.showToast(msg, "xiaoxiong_2");
                                        }
                                    }
                                }
                            }
                            return;

                        }, (msg) => {
                            // Errors with an empty message are dropped without a toast.
                            if (msg != null && msg.Length > 0) {
                                ScenesManager.showToast(msg, "xiaoxiong_2");
                            }
                            return;

                        }, null));
                    }
                    break;
                }
        }
    }

    private void destorySelf()
    {
        if(gameObject != null)
        {
            gameObject.transform.parent = null;
            NGUIUtil.repositionGridList(mParent);
            Destroy(gameObject);
        }
    }

}
