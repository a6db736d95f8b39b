/*
 * Shows a caught toy in a result panel. showToy stores the toy, fight info and close callback,
 * fills the labels, removes any earlier model and downloads the toy's asset bundle. When the
 * bundle arrives, the model is placed under toyParent, its physics is switched off and it eases
 * into view. Close destroys the model, calls the callback and hides the panel. The share method
 * sends the stored toy to the other fight participant and slides the share button away on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PKCatcherResult : MonoBehaviour
{
    public GameObject toyParent;
    public UISprite coinSprite;
    public UILabel coinLabel;
    public UISprite priceSprite;
    public UILabel priceLabel;
    public GameObject btnShowOff;
    public UILabel hintContent;
    private Vector3 mBtnShowOffPosition;

    public delegate void OnClose();
    private OnClose mOnCloseListener;

    private Catcher mCatcher;
    private Toy mToy;
    private ToyInfo mToyInfo;
    private FightInfo mFightInfo;

    public void Close()
    {
        // The model is removed first. StartCoroutine runs the listener up to its first yield, so
        // the listener runs before the panel is hidden.
        DestoryToy();
        StartCoroutine(FireOnClose());
        this.gameObject.SetActiveRecursively(false);
    }

    protected IEnumerator FireOnClose()
    {
        if (mOnCloseListener != null)
        {
            mOnCloseListener();
        }
        yield break;
    }

    private void UpdateUI(Toy toy, ToyInfo toyInfo)
    {
        if (coinLabel != null)
        {
            coinLabel.text = "X " + UserManager.getAccount().balance1;
        }
        if (priceLabel != null)
        {
            priceLabel.text = "X " + toy.price.Value;
        }
        if (hintContent != null)
        {
            hintContent.text = "夹到了 " + toy.name;
        }
        if (hintContent != null)
        {
            hintContent.gameObject.active = false;
        }

        ResetBtnShowOff();
    }

    private void DestoryToy()
    {
        if(toyParent == null)
        {
            return;
        }
        // Only the first child tagged Toy is destroyed, because of the break. Destroy takes effect
        // at the end of the frame.
        Transform t = toyParent.transform;
        for(int i = 0; i < t.GetChildCount(); i++)
        {
            Transform tt = t.GetChild(i);
            if(tt.gameObject.tag != "Toy")
            {
                continue;
            }
            Destroy(tt.gameObject);
            break;
        }
    }

    public void showToy(Catcher catcher, Toy toy, ToyInfo toyInfo, FightInfo fightInfo, OnClose onCloseListener = null)
    {
        // With no asset URL nothing is shown, and the stored toy, fight info and listener keep
        // their earlier values.
        if (toy == null || toy.assetUrl == null || toy.assetUrl.Length <= 0)
        {
            return;
        }

        this.mCatcher = catcher;
        this.mToy = toy;
        this.mToyInfo = toyInfo;
        this.mFightInfo = fightInfo;
        this.mOnCloseListener = onCloseListener;

        this.gameObject.SetActiveRecursively(true);
        // toyParent stays hidden until the loaded model is placed.
        this.toyParent.SetActiveRecursively(false);

        UpdateUI(toy, toyInfo);
        // Clears the previous model before the new bundle arrives. The new model gets the Toy tag
        // only inside the callback, so it is not hit here.
        DestoryToy();

        AssetBundleMgr.get(this.gameObject,
            toy.assetUrl, null,
            delegate(string url, AssetBundle bundle, object tag)
            {
                // The Toy tag lets DestoryToy find this model later. toyParent must carry a
                // SpinWithMouse component.
                GameObject toyobj = Instantiate(bundle.mainAsset) as GameObject;
                toyobj.tag = "Toy";
                toyobj.transform.parent = this.toyParent.transform;

                SpinWithMouse swm = toyobj.transform.parent.GetComponent<SpinWithMouse>();
                swm.target = toyobj.transform;

                // The model starts 900 units low, is turned 180 degrees about y and scaled to 0.8,
                // then eases up to y = -145 in 0.5 seconds.
                toyobj.transform.localPosition = new Vector3(0, -900, 0);
                toyobj.transform.RotateAroundLocal(new Vector3(0.0f, 1.0f, 0.0f), 180);
                toyobj.transform.localScale *= 0.8f;

                // The collider and gravity are switched off, so the display copy neither falls nor
                // collides.
                MeshCollider mc = toyobj.GetComponent<MeshCollider>();
                if (mc != null)
                {
                    mc.enabled = false;
                }
                Rigidbody rb = toyobj.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.useGravity = false;
                }
                AutoRotation autorot = toyobj.AddComponent<AutoRotation>();
                autorot.mEnable = true;

                this.toyParent.SetActiveRecursively(true);

                TweenPosition tw = TweenPosition.Begin(toyobj, 0.5f, new Vector3(0, -145, 0));
                tw.method = UITweener.Method.EaseOut;
            }, null
        );
    }

    private void AnimateBtnShowOff()
    {
        Vector3 end = mBtnShowOffPosition;
        // The button slides 1000 units right of the stored x over one second. ResetBtnShowOff puts
        // x back for the next toy.
        end.x += 1000.0f;
        TweenPosition.Begin(btnShowOff, 1.0f, end);
    }
    private void ResetBtnShowOff()
    {
        Vector3 v = btnShowOff.transform.localPosition;
        btnShowOff.transform.localPosition = new Vector3(mBtnShowOffPosition.x, v.y, v.z);
    }

    public void shareToyToWeibo()
    {
        if (mToy == null || mToyInfo == null)
        {
            return;
        }
        // The recipient is whichever fight participant is not the current user.
        long toUser = mFightInfo.userId == UserManager.getUser().id.Value ? mFightInfo.peerId : mFightInfo.userId;
        WeltelixAPI.MyToy.shareCatchedToy(this.mToy.id.Value, this.mToyInfo.id.levelType.Value, this.mToyInfo.id.levelNum.Value,
            this.mToyInfo.id.levelNo.Value, 1, toUser,
            new RPC.Callback(delegate
            {
            },
            delegate (string res, System.Net.WebHeaderCollection headers)
            {
                // Only the success callback reacts. On failure the button stays where it is.
                AnimateBtnShowOff();
                if (mCatcher != null)
                {
                    mCatcher.ShowToast("微博炫耀成功！", "xiaoxiong");
                }
            },
            delegate(string res)
            {
            }
        ));
    }
}
