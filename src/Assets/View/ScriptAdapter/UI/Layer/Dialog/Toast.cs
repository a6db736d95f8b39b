/*
 * Shows a short text message with an icon as a dialog and closes it after a given number of
 * seconds. showToast instantiates the Toast prefab, configures the Toast component on its first
 * child, copies go's layer onto the instance's objects through UnityUtil.Visit, and hands the
 * instance to Dialog.show. OnUpdate fills in the label on its first pass, then calls Close once
 * the time has elapsed. Close plays a hide animation, or closes at once if the animation can't
 * play.
 */
using UnityEngine;

public class Toast : DialogScripts
{
    string mToast;
    long mStartTime;
    long mToastLength;

    public GameObject mGOLblToast;
    public GameObject mGOSprtBg;
    public GameObject mGOSprtIcon;

    GameObject mGOToaster = null;
    GameObject mGOToastContent = null;

    /// <summary>
    /// Sprite names for the icon, passed to NGUIUtil.setSpriteContent.
    /// </summary>
    public class ToastEmotion
    {
        public const string Happy = "xiaoxiong";
        public const string Sad = "xiaoxiong_2";
    }

    bool mUpdate = true;

    public void setToast(GameObject go, GameObject toastContent, string txt, long length)
    {
        mGOToaster = go;
        mGOToastContent = toastContent;
        mToast = txt;
        mToastLength = length;
        // Setting mUpdate makes the next OnUpdate apply the text and restart the timer.
        mUpdate = true;
    }

    public void setEmotion(string emotion)
    {
        NGUIUtil.setSpriteContent(mGOSprtIcon, emotion);
    }

    public override void OnUpdate()
    {
        if (mGOLblToast != null && mUpdate)
        {
            UILabel label = mGOLblToast.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = mToast;
                // Time.time is truncated to whole seconds: a toast started at 12.7 s with length 3
                // closes at 15.0 s, after 2.3 s. If there is no UILabel, the start time stays 0.
                mStartTime = (long)Time.time;
            }

            if (mGOSprtBg != null)
            {
                mGOSprtBg.SetActiveRecursively(false);
                mGOSprtBg.SetActiveRecursively(true);
			}
			
			if(mGOSprtIcon != null)
			{
                mGOSprtIcon.SetActiveRecursively(false);
                mGOSprtIcon.SetActiveRecursively(true);
			}
            
            mUpdate = false;
        }

        if (!mUpdate && Time.time - mStartTime >= mToastLength)
        {
            Close();
        }
    }

    public static void showToast(GameObject go, string toast, long seconds, string emotion = ToastEmotion.Happy)
    {
        showToast(go, toast, seconds, new Vector3(0, 0, 0), emotion);
    }
    
    public static void showToast(GameObject go, string toast, long seconds, Vector3 position, string emotion = ToastEmotion.Happy)
    {
        GameObject toastPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Toast"));
        GameObject toastContainer = toastPrefab.transform.GetChild(0).gameObject;
        Toast toaster = toastContainer.GetComponent<Toast>();
        
        if (toaster != null)
        {
            toaster.setToast(go, toastPrefab, toast, seconds);
            toaster.setEmotion(emotion);
        }

        UnityUtil.Visit(toastPrefab, (GameObject innerGo) =>
        {
            if(innerGo != null)
            {
                innerGo.layer = go.layer;
            }
            return false;
        });

        // If Dialog.show refuses the toast, the instance is destroyed so it does not linger.
        if (!Dialog.show(go, 0, toastPrefab, position, Quaternion.identity, true))
        {
            GameObject.Destroy(toastPrefab);
        }
    }

    public static void showToast(GameObject go, string toast, string emotion = ToastEmotion.Happy)
    {
        showToast(go, toast, 3, emotion);
    }

    public override bool OnClose(InternalDialog dialog)
    {
        return base.OnClose(dialog);
    }

    public override void Close()
    {
        Animation anim = mGOToastContent.transform.GetChild(0).gameObject.GetComponent<Animation>();
        // Animation.Play returns false when the clip is missing; in that case the toast closes
        // immediately instead of animating.
        if (!anim.Play("Toast-Magic-Hide2"))
        {
            doClose();
        }
    }

    public void doClose()
    {
        base.Close();
        
        if (mGOLblToast != null)
        {
            GameObject.Destroy(mGOLblToast);
            Dialog.destory(mGOToaster);
        }
    }
}
