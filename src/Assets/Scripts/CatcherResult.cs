/*
 * Shows the result panel after a catch. showToy stores the caught toy and fills the labels, then
 * downloads the toy's asset bundle and places it under toyParent as a display model that rotates,
 * ignores gravity and rises into view. Close reverses this: it reactivates topParent, shrinks the
 * displayed toy as it moves toward a fixed point, calls the close listener and deactivates the
 * panel. On Start it requests the user's phone number and profile and sets isPhoneNum or
 * isUserAddr when the replies pass validation. canUnloked is a static check on a level's eight
 * catch counters.
 */
using UnityEngine;
using System.Collections;
using static WeltelixAPI;
using JsonFx.Json;

public class CatcherResult : MonoBehaviour
{
    #region UI

    public GameObject toysPanel;

    public GameObject toyParent;

    public GameObject topParent;
    
    public GameObject goHideAnchor;

    public UISprite coinSprite;

    public UILabel coinLabel;

    public UISprite priceSprite;

    public UILabel priceLabel;

    public GameObject btnShowOff;

    public UILabel hintContent;

    public GameObject sprtNew;

    public GameObject sprtHintTitle;

    public GameObject lblHintContent;
    


#endregion UI

    private const string Gold_Catch_Toy = "show_ww";

    private const string Gold_Catch_Boss = "show_jbboss";

    private const string Silver_Catch_Boss = "show_ybboss";

    private const string Silver_Catch_Toy = "show_ww";

    private Catcher mCatcher = null;

    private Toy mToy = null;

    private ToyInfo mToyInfo = null;

    private Vector3 mBtnShowOffPosition;

    private bool mCanSell = true;

    /// <summary>
    /// Optional callback passed to showToy; it is called once on each Close.
    /// </summary>
    private OnClose mOnCloseListener = null;
    // on close, the callback.

    public delegate void OnClose();

    private MyToyStorage mMyToyStorage = null;

    private bool isPhoneNum = false;

    private bool isUserAddr = false;

    /// <summary>
    /// Both requests are asynchronous, so the flags stay false until valid replies arrive and are
    /// never reset afterwards.
    /// </summary>
    private void Start()
    {
        getPhoneNum();
        getUserdetail();
    }

    /// <summary>
    /// Passes the per-frame update on to mMyToyStorage when one is set.
    /// </summary>
    private void Update()
    {
        if (mMyToyStorage != null)
        {
            mMyToyStorage.OnUpdate();
        }
    }
    /// <summary>
    /// StartCoroutine runs FireOnClose up to its first yield straight away, so the listener is
    /// called before the next line deactivates the panel.
    /// </summary>
    public void Close()
    {
        topParent.SetActiveRecursively (true);
        DestoryToy();
        StartCoroutine(FireOnClose());
        gameObject.SetActiveRecursively(false);
    }

    protected IEnumerator FireOnClose()
    {
        if (mOnCloseListener != null)
        {
            mOnCloseListener();
        }
        yield break;
    }

    /// <summary>
    /// showToy calls this before and after the bundle loads, so the balance is refreshed. Each
    /// widget is null-checked, but toy and toyInfo are dereferenced directly and must not be null.
    /// </summary>
    private void UpdateUI(Toy toy, ToyInfo toyInfo)
    {
        if (coinLabel != null)
        {
            coinLabel.text = "" + UserManager.getAccount().balance1;
        }

        if (priceLabel != null)
        {
            priceLabel.text = "X " + toy.price.Value;
        }
        if(coinSprite != null)
        {
            coinSprite.spriteName = "gold_92x94";
        }

        if (hintContent != null)
        {
            hintContent.text = "夹到了 " + toy.name;
        }

        string soundName = null;
        // A toy counts as a boss when its level number is 8.
        bool isBoss = ((toyInfo.id.levelNo != null) && (toyInfo.id.levelNo == 8));

    }
    /// <summary>
    /// Named in callWhenFinished of the shrink tween in DestoryToy: it destroys the passed object
    /// and deactivates the whole panel.
    /// </summary>
    public void disableAll(GameObject go)
    {
        if (go != null)
            DestroyObject(go);
        gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// Only the first child tagged Toy is handled: it is tweened over 0.5 s toward local (40, 430,
    /// -200) while its scale shrinks to zero, and then the loop stops.
    /// </summary>
    private void DestoryToy()
    {
        if (toyParent == null)
        {
            return;
        }

        goHideAnchor.SetActiveRecursively (false);

        Transform parent = toyParent.transform;
        for (int i = 0; i < parent.GetChildCount ();i++)
        {
            Transform child = parent.GetChild (i);
            if (child.gameObject.tag != "Toy")
                continue;
            //移到拿到的商品位置
            child.gameObject.SetActiveRecursively(true);
            TweenPosition tweenPosition = TweenPosition.Begin (child.gameObject, 0.5f, new Vector3 (40, 430, -200));
            tweenPosition.method = UITweener.Method.EaseIn;
            TweenScale scale = TweenScale.Begin (child.gameObject, 0.5f, new Vector3 (0, 0, 0));
            scale.method = UITweener.Method.EaseIn;
            scale.objTag = child.gameObject;
            scale.eventReceiver = gameObject;
            scale.callWhenFinished = "disableAll";

            DestroyObject (child.gameObject);
            break;
        }
    }

    /// <summary>
    /// Returns with no state change when the toy or its assetUrl is missing. Otherwise the panel is
    /// activated, toyParent is hidden and any previous toy is removed before the new one loads.
    /// </summary>
    public void showToy(Catcher catcher, Toy toy, ToyInfo toyInfo, OnClose onCloseListener = null)
    {
        if (toy == null ||
            toy.assetUrl == null || toy.assetUrl.Length <= 0)
        {
            return;
        }
        this.mCatcher = catcher;
        this.mToy = toy;
        this.mToyInfo = toyInfo;
        this.mOnCloseListener = onCloseListener;

        gameObject.SetActiveRecursively(true);
        toyParent.SetActiveRecursively(false);
        DestoryToy();

        UpdateUI(toy, toyInfo);

        AssetBundleMgr.get(
            gameObject,
            toy.assetUrl,
            null,
            delegate(string url, AssetBundle bundle, object tag)
            {
                goHideAnchor.SetActiveRecursively(true);

                UpdateUI(toy, toyInfo);

                GameObject go = Instantiate(bundle.mainAsset) as GameObject;
                        go.tag = "Toy";
                        go.transform.parent = toyParent.transform;

                        // toyParent must carry a SpinWithMouse component; pointing it at the new
                        // model lets dragging rotate that model.
                        SpinWithMouse sm = go.transform.parent.GetComponent<SpinWithMouse>();

                        sm.target = go.transform;

                        // The model starts at local y = -900, is turned 180 degrees about Y and
                        // scaled to 0.8. The tween below lifts it to y = -145 over 0.5 s.
                        go.transform.localPosition = new Vector3(0, -900, 0);
                        go.transform.RotateAroundLocal(new Vector3(0, 1, 0), 180);

                        go.transform.localScale *= 0.8f;

                        // The collider and gravity are turned off so the display model stays in
                        // place and does not interact with other objects.
                        MeshCollider mc = go.GetComponent<MeshCollider> ();
                        if (mc != null) {
                                mc.enabled = false;
                        }

                        Rigidbody rigidbody = go.GetComponent<Rigidbody> ();
                        if (rigidbody != null) {
                                rigidbody.useGravity = false;
                        }

                        AutoRotation ar = go.AddComponent<AutoRotation> ();
                        ar.mEnable = true;

                        toyParent.SetActiveRecursively (true);

                        TweenPosition tweenPosition = TweenPosition.Begin (go, 0.5f, new Vector3 (0, -145, 0));
                        tweenPosition.method = UITweener.Method.EaseOut;
            },
            null
            );
    }

    /// <summary>
    /// Slides the button 1000 units right of its stored position over one second; ResetBtnShowOff
    /// restores only its x.
    /// </summary>
    private void AnimateBtnShowOff()
    {
        Vector3 target = mBtnShowOffPosition;
        target.x += 1000;
        TweenPosition.Begin(btnShowOff, 1.0f, target);
    }

    private void ResetBtnShowOff()
    {
        Vector3 cur = btnShowOff.transform.localPosition;
        btnShowOff.transform.localPosition = new Vector3(mBtnShowOffPosition.x, cur.y, cur.z);
    }

    /// <summary>
    /// mToy's id and every mToyInfo level field are read with .Value, so each must be set or this
    /// throws. On success the button slides away, and the panel closes when a catcher was given.
    /// </summary>
    public void shareToyToWeibo()
    {
        if (mToy == null || mToyInfo == null)
        {
            return;
        }
        WeltelixAPI.MyToy.shareCatchedToy(
			mToy.id.Value,
			mToyInfo.id.levelType.Value,
            mToyInfo.id.levelNum.Value,
			mToyInfo.id.levelNo.Value, 
			0,
			-1,
			new RPC.Callback(
				delegate()
				{
					// do nothing
				},
				delegate(string res, System.Net.WebHeaderCollection headers)
				{
                    AnimateBtnShowOff();
                    
                    if(mCatcher != null)
						Close();
				},
				delegate(string res)
				{
				},
				null));
    }

    /// <summary>
    /// Counts how many of the eight counters cnt0 to cnt7 are positive, with null counting as 0.
    /// For example, seven positive counters and cnt7 null give 7, so needMoreCatch is 1 and the
    /// result is false. Counts are read from LevelManager's copy of the level, not from the
    /// argument.
    /// </summary>
    public static bool canUnloked(UserLevel userLevel)
    {
        UserLevel level = LevelManager.getUserLevel(userLevel.levelType.Value, userLevel.levelNum.Value);
        int cnt0 = level.cnt0 == null ? 0 : level.cnt0.Value;
        int cnt1 = level.cnt1 == null ? 0 : level.cnt1.Value;
        int cnt2 = level.cnt2 == null ? 0 : level.cnt2.Value;
        int cnt3 = level.cnt3 == null ? 0 : level.cnt3.Value;
        int cnt4 = level.cnt4 == null ? 0 : level.cnt4.Value;
        int cnt5 = level.cnt5 == null ? 0 : level.cnt5.Value;
        int cnt6 = level.cnt6 == null ? 0 : level.cnt6.Value;
        int cnt7 = level.cnt7 == null ? 0 : level.cnt7.Value;
        int currentCatched = (cnt0 > 0 ? 1 : 0) + (cnt1 > 0 ? 1 : 0) + (cnt2 > 0 ? 1 : 0) + (cnt3 > 0 ? 1 : 0) + (cnt4 > 0 ? 1 : 0) + (cnt5 > 0 ? 1 : 0) + (cnt6 > 0 ? 1 : 0) + (cnt7 > 0 ? 1 : 0);
        int needMoreCatch = 8 - currentCatched;
        return needMoreCatch == 0;
    }

    /// <summary>
    /// isPhoneNum is set only when the reply has code 0, has data and holds a phone that passes
    /// isPhone.
    /// </summary>
    public void getPhoneNum()
    {
        WeltelixAPI.User.getPhoneNum(new RPC.Callback(null,
                                                       delegate(string res, System.Net.WebHeaderCollection headers)
            {
                 if (res != null && res.Length > 0)
                {
                    GetPhoneNumResult phoneList = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);
                    if(phoneList != null)
                    if (phoneList.code != null && phoneList.code == 0 && phoneList.data != null)
                    {
                            GetPhoneNumResult.PhoneNum tempData = phoneList.data;
                            if ((tempData != null) && (tempData.phone != null) && isPhone(tempData.phone))
                            {
                                isPhoneNum = true;
                            }
                        }
                    }
                },
                null, null));
    }

    /// <summary>
    /// isUserAddr needs a reply with code 0 and both a non-empty name and a non-empty address.
    /// </summary>
    public void getUserdetail()
    {
        WeltelixAPI.User.getUserDetail(new RPC.Callback(
            null,
            delegate(string res, System.Net.WebHeaderCollection headers)
            {
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<UserDetail> userDetail = JsonUtil.DeserializeObject<ResultTemplate<UserDetail>>(res);
					if(userDetail != null)
                    if (userDetail.code != null && userDetail.code == 0 && userDetail.data != null)
                    {
                            UserDetail temp = userDetail.data;
                        if ((temp != null)&&(temp != null) && (temp.name != null) && (temp.name.Length>0) 
                             && (temp.addr != null) && (temp.addr.Length > 0))
                        {
                            isUserAddr = true;
                        }
                    }
                }
            },
            null, null));

    }


    /// <summary>
    /// Matches exactly 11 digits: a 1, then a digit from 3 to 9, then nine more digits.
    /// "13812345678" passes, while "12812345678" fails on its second digit.
    /// </summary>
    public bool isPhone(string str)
    {
        if (str == null || str.Length == 0)
        {
            return false;
        }
        return System.Text.RegularExpressions.Regex.IsMatch(str, @"^1[3-9][0-9]{9}$");
    }




}
