/*
 * Shows a capsule award dialog: either a reward sprite (award_zuanshi, award_coin or award_exp)
 * with its amount, or a 3D toy loaded from an asset bundle and shown on a colored background.
 * Callers set target, type, num and the toy fields through the setters before the first Update,
 * which builds the view once. Type 3 with a toy URL takes the toy path, and every other case goes
 * to initUi. doClose plays a shrink-and-fly tween whose finish calls one of the add...Dismmiss
 * methods by name. That method sends the matching message with num to target and then closes the
 * dialog through ScenesManager2.
 */
using UnityEngine;
using System.Collections;
using static WeltelixAPI;

public class CapsuleAwardResult : MonoBehaviour
{

    public GameObject model3d;

    public GameObject sprite;
    public GameObject title;


    public GameObject toybg;
    public GameObject toyToast;
    public GameObject okButton;
    public GameObject toyLocked;

    /// <summary>
    /// Toy instantiated from the bundle. It stays null until the load callback runs, and doClose
    /// checks it to decide how to close.
    /// </summary>
    private GameObject goToy;

    /// <summary>
    /// Object that receives the add message, with num, when the dialog closes.
    /// </summary>
    private GameObject target;
    private int type;
    /// <summary>
    /// Amount shown in the title and sent with every add message, addToy included.
    /// </summary>
    private int num;
    /// <summary>
    /// Level the toy needs. It is compared with the user's level to decide whether the lock sprite
    /// and hint appear.
    /// </summary>
    private int toyLevel;
    private string toyUrl;
    private string toyName;
    /// <summary>
    /// Picks the toybg sprite: 1 green, 2 blue, 3 red, 4 purple. Any other value leaves toybg
    /// unchanged.
    /// </summary>
    private long toyType;

    public void setTarget(GameObject t)
    {
        target = t;
    }
    public void setType(int t)
    {
        type = t;
    }
    public void setNum(int n)
    {
        num = n;
    }

    public void setToyUrl(string t)
    {
        toyUrl = t;
    }
    public void setToyName(string t)
    {
        toyName = t;
    }

    public void setToyType(long t)
    {
        toyType = t;
    }

    public void setToyLevel(int t)
    {
        toyLevel = t;
    }


    /// <summary>
    /// Makes Update build the UI only once, so the setters must run before the first frame; changes
    /// made after that are not shown.
    /// </summary>
    bool mUpdate = true;

    // Use this for initialization
    void Start()
    {
        AudioMgr.configSceneButtonSound();

        // Replaces okButton's click sound with this clip. okButton must carry a UIButtonSound
        // component, or the assignment throws.
        AudioClip clip = Resources.Load("Audio/Music/capsuleshouqi") as AudioClip;
        UIButtonSound guiSound = okButton.GetComponent<UIButtonSound>();
        guiSound.audioClip = clip;
    }

    // Update is called once per frame
    void Update()
    {
        if (mUpdate)
        {
            // A type of 3 without a URL falls through to initUi, which shows nothing for that
            // type.
            if (type == 3 && toyUrl != null)
            {
                initUiToy();
            }
            else
            {
                initUi();
            }

            mUpdate = false;
        }
    }

    void initUi()
    {
        Debug.Log("initUi");
        if (type == 0)
        {
            NGUIUtil.setSpriteContent(sprite, "award_zuanshi");
            NGUIUtil.setLblContent(title, "恭喜你！得到[FE0048]" + num + "[-]钻石");
            // Pop-in: the sprite shrinks to a tenth of its current scale, then tweens over 0.2s to
            // a fixed 380 by 293 scale. The other types repeat the same steps.
            sprite.transform.localScale *= 0.1f;
            TweenScale ts = TweenScale.Begin(sprite, 0.2f, new Vector3(380, 293, 1));
            ts.method = UITweener.Method.EaseIn;
        }

        if (type == 1)
        {
            NGUIUtil.setSpriteContent(sprite, "award_coin");
            NGUIUtil.setLblContent(title, "恭喜你！得到[FE0048]" + num + "[-]金币");
            sprite.transform.localScale *= 0.1f;
            TweenScale ts = TweenScale.Begin(sprite, 0.2f, new Vector3(380, 293, 1));
            ts.method = UITweener.Method.EaseIn;
        }
        if (type == 2)
        {
            NGUIUtil.setSpriteContent(sprite, "award_exp");
            NGUIUtil.setLblContent(title, "恭喜你！得到[FE0048]" + num + "[-]经验");
            sprite.transform.localScale *= 0.1f;
            TweenScale ts = TweenScale.Begin(sprite, 0.2f, new Vector3(380, 293, 1));
            ts.method = UITweener.Method.EaseIn;
        }
    }

    void initUiToy()
    {

        Debug.Log("initUiToy");

        // Hides the reward sprite, because the toy model takes its place.
        sprite.SetActiveRecursively(false);

        NGUIUtil.setLblContent(title, "恭喜你！得到[FE0048]" + toyName + "[-]");

        int level = (int)UserManager.getUserLevel();

        // The toy counts as locked when its level exceeds the user's. For example, toyLevel 5 with
        // user level 3 shows the lock sprite and a hint naming level toyLevel + 1, here 6.
        if (toyLevel > level)
        {
            NGUIUtil.setLblContent(toyToast, "该娃娃需要[FE0048]" + (toyLevel + 1) + "[-]级才能解锁\n解锁后就可以使用了");
            NGUIUtil.setSpriteContent(toyLocked, "suo_1");
        }

        // The bundle loads asynchronously. Everything in the delegate runs later, so goToy stays
        // null until then.
        AssetBundleMgr.get(gameObject, toyUrl, null, delegate(string url, AssetBundle bundle, object tag)
        {
            GameObject go = Instantiate(bundle.mainAsset) as GameObject;

            // Stops if the main asset is not a GameObject, which leaves goToy null so that doClose
            // closes at once.
            if (go == null || go.transform == null)
            {
                return;
            }

            goToy = go;

            // The toy is mounted under model3d's Orc Pivot/Orc children. Both must exist, or the
            // null from FindChild throws on .gameObject.
            GameObject op = model3d.transform.FindChild("Orc Pivot").gameObject;

            GameObject orc = op.transform.FindChild("Orc").gameObject;

            // Moves each visited object of the toy onto the models layer.
            UnityUtil.Visit(go, delegate(GameObject innerGo)
            {
                if (innerGo != null)
                {
                    innerGo.layer = LayerMask.NameToLayer("models");
                }
                return false; ;
            });

            go.transform.parent = orc.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);


            // Turns the whole model3d holder 180 degrees about Y, not just the toy.
            Quaternion c = Quaternion.identity;
            c.eulerAngles = new Vector3(0, 180, 0);
            model3d.transform.localRotation = c;


            if (toyType == 1)
            {
                NGUIUtil.setSlicedSpriteContentNotPerfect(toybg, "award_green");
            }


            if (toyType == 2)
            {
                NGUIUtil.setSlicedSpriteContentNotPerfect(toybg, "award_blue");
            }

            if (toyType == 3)
            {
                NGUIUtil.setSlicedSpriteContentNotPerfect(toybg, "award_red");
            }


            if (toyType == 4)
            {
                NGUIUtil.setSlicedSpriteContentNotPerfect(toybg, "award_purple");
            }

           // Pop-in from 10% up to half the prefab's scale. A scale of 2 starts at 0.2 and tweens
           // to 1 over 0.2s.
           Vector3 tScale = go.transform.localScale;

            go.transform.localScale *= 0.1f;
            TweenScale tsg = TweenScale.Begin(go, 0.2f, tScale * 0.5f);
            tsg.method = UITweener.Method.EaseIn;

            // The background pops in the same way, to a fixed 300 by 300 scale.
            toybg.transform.localScale *= 0.1f;
            TweenScale tsc = TweenScale.Begin(toybg, 0.2f, new Vector3(300, 300, 0));
            tsc.method = UITweener.Method.EaseIn;

            // Freezes any physics body so the toy stays in place instead of falling while it is
            // shown.
            Rigidbody rigidbody = go.GetComponent<Rigidbody>();

            if (rigidbody != null)
            {
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;
            }

            AutoRotation rt = go.AddComponent<AutoRotation>();

            rt.mEnable = true;
        }, null);


    }

    /// <summary>
    /// Starts the closing animation for the current type. The reward message and the dismissal
    /// happen only when the position tween finishes and calls the named method on this object. A
    /// type outside 0 to 3, or type 3 with no URL, starts no tween and leaves the dialog open.
    /// </summary>
    void doClose()
    {

        if (type == 3 && toyUrl != null)
        {

            // If the bundle never produced a toy, closes right away without sending addToy.
            if (goToy == null)
            {
                dialogDismmiss();
                return;
            }

            // Halves the toy, then tweens it to a tenth of its pre-halving scale. A scale of 1
            // becomes 0.5 and shrinks to 0.1 while moving to (-250, 550, 0).
            Vector3 tScale = goToy.transform.localScale;

            goToy.transform.localScale *= 0.5f;
            TweenScale ts = TweenScale.Begin(goToy, 0.2f, tScale * 0.1f);
            ts.method = UITweener.Method.EaseIn;
            TweenPosition tp = TweenPosition.Begin(goToy, 0.2f, new Vector3(-250, 550, 0));
            tp.method = UITweener.Method.EaseIn;
            // The tween calls addToyDismmiss on this object by name when done, so renaming that
            // method breaks closing.
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "addToyDismmiss";
        }

        if (type == 0)
        {

            // Shrinks the sprite from its current scale to a tenth while it flies to a spot that
            // differs per type. The callWhenFinished string must match a method below.
            Vector3 tScale = sprite.transform.localScale;


            TweenScale ts = TweenScale.Begin(sprite, 0.2f, tScale * 0.1f);
            ts.method = UITweener.Method.EaseIn;
            TweenPosition tp = TweenPosition.Begin(sprite, 0.2f, new Vector3(233, -342, 0));
            tp.method = UITweener.Method.EaseIn;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "addZuanshiDismmiss";
        }

        if (type == 1)
        {

            Vector3 tScale = sprite.transform.localScale;


            TweenScale ts = TweenScale.Begin(sprite, 0.2f, tScale * 0.1f);
            ts.method = UITweener.Method.EaseIn;
            TweenPosition tp = TweenPosition.Begin(sprite, 0.2f, new Vector3(40, 400, 0));
            tp.method = UITweener.Method.EaseIn;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "addGoldDismmiss";
        }

        if (type == 2)
        {

            Vector3 tScale = sprite.transform.localScale;

            TweenScale ts = TweenScale.Begin(sprite, 0.2f, tScale * 0.1f);
            ts.method = UITweener.Method.EaseIn;
            TweenPosition tp = TweenPosition.Begin(sprite, 0.2f, new Vector3(-200, 400, 0));
            tp.method = UITweener.Method.EaseIn;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "addExpDismmiss";
        }



    }

    /// <summary>
    /// Each of these runs once, as a tween-finished callback: it sends its message with num to
    /// target, then closes the dialog.
    /// </summary>
    void addZuanshiDismmiss()
    {
        target.SendMessage("addZuanshi", num);
        dialogDismmiss();
    }

    void addGoldDismmiss()
    {
        target.SendMessage("addGold", num);
        dialogDismmiss();
    }

    void addExpDismmiss()
    {
        target.SendMessage("addExp", num);
        dialogDismmiss();
    }

    void addToyDismmiss()
    {
        target.SendMessage("addToy", num);
        dialogDismmiss();
    }
    void dialogDismmiss()
    {
        ScenesManager2.dismissDialog();
    }

    // 延时添加
    public IEnumerator yieldAdd(string name, float time)
    {
        // Works only when started as a coroutine. After time seconds it sends the named message
        // with num to target, but leaves the dialog open.
        yield return new WaitForSeconds(time);

        target.SendMessage(name, num);
    }

    // 延时解散
    public IEnumerator yieldDismmiss(float time)
    {
        // Coroutine that closes the dialog after time seconds without sending any message.
        yield return new WaitForSeconds(time);

        ScenesManager2.dismissDialog();
    }

}
