/*
 * Shows an image fetched by URL next to up to six labelled choice boxes, and lets the player send
 * one chosen type to the server to finish a level. OnStart shows the loading indicator, hides
 * every box and arms a one-shot flag. The first OnUpdate that sees a non-empty imgUrl requests the
 * image, fills the boxes from types and then clears the flag, so callers must set imgUrl and types
 * before or while the dialog runs. The box handlers store the picked type in selectColor, and
 * exchangeReward sends it together with the level type and number from mUserLevel.
 */
using UnityEngine;

public class ExchangeDialog : ScenesBase
{
    public GameObject mGOSprtContent; //图片装载位置
    public GameObject mGOLoading;

    public GameObject mGOColorBox1;
    public GameObject mGOColorBox2;
    public GameObject mGOColorBox3;
    public GameObject mGOColorBox4;
    public GameObject mGOColorBox5;
    public GameObject mGOColorBox6;

    /// <summary>
    /// Stays null until one of the selectClor handlers runs, and exchangeReward sends whatever
    /// value it holds at that moment.
    /// </summary>
    private  string selectColor;//玩家选择的颜色

 
    private string[] mTypes; //从服务器上获取到的类型

    public Level mLevel;
    public UserLevel mUserLevel;

    private string mImgUrl;
    /// <summary>
    /// One-shot flag: OnStart sets it, and OnUpdate clears it after the first frame with a
    /// non-empty imgUrl, so the image request and box setup run once per start.
    /// </summary>
    private bool mUpdate = true;

    public string[] types
    {
        get { return mTypes; }
        set { mTypes = value; }
    }
   
    public Level level
    {
        get { return mLevel; }
        set { mLevel = value; }
    }

    public UserLevel userLevel
    {
        get { return mUserLevel; }
        set { mUserLevel = value; }
    }
    
    public string imgUrl
    {
        get { return mImgUrl; }
        set { mImgUrl = value; }
    }

    override public void OnStart()
    {
        // Every showing starts with the loading indicator visible and all six boxes hidden;
        // setCheckBox later reveals only as many boxes as there are types.
        mGOLoading.SetActiveRecursively(true);
        mGOColorBox1.SetActiveRecursively(false);
        mGOColorBox2.SetActiveRecursively(false);
        mGOColorBox3.SetActiveRecursively(false);
        mGOColorBox4.SetActiveRecursively(false);
        mGOColorBox5.SetActiveRecursively(false);
        mGOColorBox6.SetActiveRecursively(false);

        mUpdate = true;
    }

    override public void OnUpdate()
    {
        // Until a caller sets imgUrl, this check fails on every frame and the loading indicator
        // stays up.
        if (mUpdate && imgUrl != null && imgUrl.Length > 0)
        {
            // The texture arrives through a callback, possibly on a later frame. The indicator is
            // hidden only when a texture is actually delivered, so a null result leaves it
            // showing.
            ImageCache.get(this.gameObject, imgUrl,
                delegate(Texture2D tt, System.Object tag)
                {
                    if (tt != null)
                    {
                        mGOLoading.SetActiveRecursively(false);
                        NGUIUtil.setTextureContent(mGOSprtContent, tt);
                    }
                });
            // Marks the first box as checked before setCheckBox labels it and shows it.
            NGUIUtil.setCheckBoxStatus(mGOColorBox1, true);

            // With null or empty types the boxes stay hidden as OnStart left them, but mUpdate is
            // still cleared below.
            if (types != null && types.Length > 0)
            {
                setCheckBox(types);
            }
            mUpdate = false;
        }
    }
    

    /// <summary>
    /// Shows the first min(length, 6) boxes with matching labels and hides the rest. Every block
    /// whose threshold the length passes runs, and each later block rewrites all six boxes, so the
    /// last block that runs decides the final state. Example: 4 types run the &gt;0 to &gt;3
    /// blocks, ending with boxes 1 to 4 labelled types[0] to types[3] and boxes 5 and 6 hidden.
    /// Entries past the sixth are never shown. Each box must have a child named lbl.
    /// </summary>
    private void setCheckBox(string[] types)
    {
        mTypes = types;
        int length = types.Length;
        if (length > 0)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(false);
            mGOColorBox3.SetActiveRecursively(false);
            mGOColorBox4.SetActiveRecursively(false);
            mGOColorBox5.SetActiveRecursively(false);
            mGOColorBox6.SetActiveRecursively(false);
            
        }
        if (length > 1)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            NGUIUtil.setLblContent(mGOColorBox2.transform.FindChild("lbl").gameObject, types[1]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(true);
            mGOColorBox3.SetActiveRecursively(false);
            mGOColorBox4.SetActiveRecursively(false);
            mGOColorBox5.SetActiveRecursively(false);
            mGOColorBox6.SetActiveRecursively(false);

        }
        if (length > 2)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            NGUIUtil.setLblContent(mGOColorBox2.transform.FindChild("lbl").gameObject, types[1]);
            NGUIUtil.setLblContent(mGOColorBox3.transform.FindChild("lbl").gameObject, types[2]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(true);
            mGOColorBox3.SetActiveRecursively(true);
            mGOColorBox4.SetActiveRecursively(false);
            mGOColorBox5.SetActiveRecursively(false);
            mGOColorBox6.SetActiveRecursively(false);
        }
        if (length > 3)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            NGUIUtil.setLblContent(mGOColorBox2.transform.FindChild("lbl").gameObject, types[1]);
            NGUIUtil.setLblContent(mGOColorBox3.transform.FindChild("lbl").gameObject, types[2]);
            NGUIUtil.setLblContent(mGOColorBox4.transform.FindChild("lbl").gameObject, types[3]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(true);
            mGOColorBox3.SetActiveRecursively(true);
            mGOColorBox4.SetActiveRecursively(true);
            mGOColorBox5.SetActiveRecursively(false);
            mGOColorBox6.SetActiveRecursively(false);
        }
        if (length > 4)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            NGUIUtil.setLblContent(mGOColorBox2.transform.FindChild("lbl").gameObject, types[1]);
            NGUIUtil.setLblContent(mGOColorBox3.transform.FindChild("lbl").gameObject, types[2]);
            NGUIUtil.setLblContent(mGOColorBox4.transform.FindChild("lbl").gameObject, types[3]);
            NGUIUtil.setLblContent(mGOColorBox5.transform.FindChild("lbl").gameObject, types[4]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(true);
            mGOColorBox3.SetActiveRecursively(true);
            mGOColorBox4.SetActiveRecursively(true);
            mGOColorBox5.SetActiveRecursively(true);
            mGOColorBox6.SetActiveRecursively(false);
        }
        if (length > 5)
        {
            NGUIUtil.setLblContent(mGOColorBox1.transform.FindChild("lbl").gameObject, types[0]);
            NGUIUtil.setLblContent(mGOColorBox2.transform.FindChild("lbl").gameObject, types[1]);
            NGUIUtil.setLblContent(mGOColorBox3.transform.FindChild("lbl").gameObject, types[2]);
            NGUIUtil.setLblContent(mGOColorBox4.transform.FindChild("lbl").gameObject, types[3]);
            NGUIUtil.setLblContent(mGOColorBox5.transform.FindChild("lbl").gameObject, types[4]);
            NGUIUtil.setLblContent(mGOColorBox6.transform.FindChild("lbl").gameObject, types[5]);
            mGOColorBox1.SetActiveRecursively(true);
            mGOColorBox2.SetActiveRecursively(true);
            mGOColorBox3.SetActiveRecursively(true);
            mGOColorBox4.SetActiveRecursively(true);
            mGOColorBox5.SetActiveRecursively(true);
            mGOColorBox6.SetActiveRecursively(true);
        }

    }
    //======================================================复选框操作
    public void selectClor1(bool check)
    {
        // Each handler stores the type on its own box, whatever check is. The index stays in range
        // while box N is visible only after setCheckBox saw at least N types.
        selectColor = mTypes[0];
    }
    public void selectClor2(bool check)
    {
        selectColor = mTypes[1];
    }
    public void selectClor3(bool check)
    {
        selectColor = mTypes[2];
    }
    public void selectClor4(bool check)
    {
        selectColor = mTypes[3];
    }
    public void selectClor5(bool check)
    {
        selectColor = mTypes[4];
    }
    public void selectClor6(bool check)
    {
        selectColor = mTypes[5];
    }
    
    //=========================================================兑换读取服务器
    private void exchangeReward()
    {
        Debug.Log("selectColor " + selectColor);

        // mUserLevel and both of its nullable fields must be set before this call. A null response
        // does nothing and leaves the dialog open. Code 0 refreshes level data, raises the user's
        // level by one, plays the success animation and closes after one second. Any other
        // response shows a failure toast for 3 and also closes after one second.
        WeltelixAPI.Play.finishLevel(mUserLevel.levelType.Value, mUserLevel.levelNum.Value,selectColor,new RPC.Callback(
            delegate(string res, System.Net.WebHeaderCollection header)
            {
                if (res != null)
                {
                    FinishLevelResult result = JsonUtil.DeserializeObject<FinishLevelResult>(res);
                    if (result != null && result.code == 0)
                    {

                        LevelManager.updateUserLevel(null);
                        // The new level is the locally cached level plus one; it is not read from
                        // the result.
                        UserManager.updateUserLevel(UserManager.getUser().level + 1);

                        LevelUPAnim.show(GameObject.Find("MachineToastCamera"), new Vector3(0, 460, 0), "在“已完成的奖品”中查看奖品的详细情况！", "duihuanchenggong", null);
                        // Waits one second before hideDialog, so the animation plays while the
                        // dialog is still up.
                        StartCoroutine(hideDialogYield(1.0f));
                    }
                    else
                    {
                        ScenesManager.showToast(GameObject.Find("MachineToastCamera"), "兑换失败~", 3L, new Vector3(0, 0, 0), "xiaoxiong_2");
                        StartCoroutine(hideDialogYield(1.0f));
                    }

                }
            }));

    }

    /// <summary>
    /// Waits the given seconds of scaled game time before hiding the dialog. It must be started
    /// with StartCoroutine, and it stops if this object is disabled or destroyed first.
    /// </summary>
    public System.Collections.IEnumerator hideDialogYield(float time)
    {
        yield return new WaitForSeconds(time);
        hideDialog();
    }
    //=========================================================

    public void doClose()
    {
        // Closes at once with no server call, leaving selectColor as it is.
        hideDialog();
    }
}
