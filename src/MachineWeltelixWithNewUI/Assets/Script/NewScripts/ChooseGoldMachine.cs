/*
 * Builds a draggable list of gold-type levels and animates it in and out of the scene. OnStart
 * asks LevelManager to refresh user levels through a callback that stores the result, and points
 * the list viewport at the camera for the Default layer. OnUpdate polls each frame until a list
 * arrives, either from that callback or from LevelManager.getUserLevelList, and shows a loading
 * object while it waits. Once a list exists it builds the items a single time. The right-side show
 * and hide transitions tween the child object named "list" between fixed positions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Constants;

public class ChooseGoldMachine : ScenesBase
{
    public const String GOLD_MACHINE_ITEM = "Prefab/NewUI/GoldMachineItem";
    public GameObject mGOParentList;
    public GameObject mGOListTopLeft;
    public GameObject mGOListBottomRight;
    public GameObject mGOListCamera;
    public GameObject mGOLoading;

    private UIDraggableCamera mDraggableCamera;
    public UIDraggableCamera draggableCamera
    {
        get
        {
            // Caches the component on first use. If the camera object is unset or lacks the
            // component, the property returns null and looks again on the next access.
            if (mDraggableCamera == null && mGOListCamera != null)
            {
                mDraggableCamera = mGOListCamera.GetComponent<UIDraggableCamera>();
            }

            return mDraggableCamera;
        }
    }

    // for display
    private List<UserLevel> mUserLevel;
    /// <summary>
    /// Stays true until the list has been built. OnUpdate then clears it, so items are not
    /// instantiated again on later frames.
    /// </summary>
    private Boolean mUpdate = true;

    public List<UserLevel> userLvls
    {
        get { return mUserLevel; }
        set { mUserLevel = value; }
    }

    public override void OnStart()
    {
        // The callback may fire several frames later. Until it does, OnUpdate polls
        // getUserLevelList directly, and whichever source supplies a list first is used.
        LevelManager.updateUserLevel(delegate(List<UserLevel> lvls)
            {
                userLvls = lvls;
            });

        setupList();

        // guide
        SettingMgr.guide("choose_gold", delegate(String guide)
        {
            ScenesBase.showToast(guide, 5, "xiaoxiong");
        });
    }

    public void setupList()
    {
        if (mGOListCamera != null && mGOListTopLeft != null && mGOListBottomRight != null)
        {
            // The viewport renders the area between the two corner transforms and takes the camera
            // that draws the Default layer as its source.
            UIViewport viewport = mGOListCamera.GetComponentInChildren<UIViewport>();
            viewport.sourceCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Default"));
            viewport.topLeft = mGOListTopLeft.transform;
            viewport.bottomRight = mGOListBottomRight.transform;
        }
    }

    public override void OnUpdate()
    {
        // Shows the loading object only while neither the callback nor the poll has produced a
        // list.
        if (mUserLevel == null)
        {
            if ((mUserLevel = LevelManager.getUserLevelList()) == null)
            {
                mGOLoading.SetActiveRecursively(true);
            }
        }

        if (mUpdate)
        {
            // Short-circuits, so the poll runs only when no list has been stored yet.
            if (mUserLevel != null || (mUserLevel = LevelManager.getUserLevelList()) != null)
            {
                setupUserLvlList(userLvls);

                mGOLoading.SetActiveRecursively(false);

                mUpdate = false;
            }
        }
    }

    // Setup User Level List, layout the content
    private void setupUserLvlList(List<UserLevel> ulvls)
    {
        foreach (UserLevel userLvl in ulvls)
        {
            Level lvl = LevelManager.GetLevel((int)userLvl.levelType, (int)userLvl.levelNum);

            // An item is created only for gold levels whose Level record has status 0. All other
            // entries are skipped.
            if (userLvl != null
                && userLvl.levelType == (int)LevelType.GOLD
                && lvl != null
                && lvl.status == 0)
            {
                GameObject go = Instantiate(Resources.Load(GOLD_MACHINE_ITEM))as GameObject;

                GoldMachineItem item = go.GetComponent<GoldMachineItem>();
                // If the prefab has no GoldMachineItem, the instance is not set up or parented,
                // but its drag handlers are still linked below.
                if (item != null)
                {
                    item.setLevel(LevelManager.GetLevel(userLvl.levelType.Value, userLvl.levelNum.Value), userLvl);
                    go.transform.parent = mGOParentList.transform;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = new Vector3(1, 1, 1);
                }

                // Every drag handler inside the item forwards to the shared list camera, so
                // dragging on any item scrolls the whole list.
                UIDragCamera[] dragCameras = go.GetComponentsInChildren<UIDragCamera>();
                if (dragCameras != null)
                {
                    foreach (UIDragCamera dragCamera in dragCameras)
                    {
                        dragCamera.draggableCamera = draggableCamera;
                    }
                }
            }
        }

        // Walks the parent's hierarchy, including the items just added, and moves each object onto
        // the "list" layer. The callback returns false for every node, whereas getChildTarget
        // returns true on a match.
        UnityUtil.Visit(mGOParentList, delegate(GameObject innerGo)
        {
            if (innerGo != null)
            {
                innerGo.layer = LayerMask.NameToLayer("list");
            }

            return false;
        });

        // Runs after all items are parented, so the viewport sizing and the table layout take
        // every item into account.
        NGUIUtil.setViewportSize(mGOListCamera, 1.2f);
        NGUIUtil.repositionTable(mGOParentList);
        rebuildScriptList();
    }

    // ---- Override base functions ----
    public override void beforeSwitchAnimation()
    {
    }

    /// <summary>
    /// Shows the title button with the gold title sprite and reports true.
    /// </summary>
    public override bool setupTopTitle(GameObject btn)
    {
        btn.SetActiveRecursively(true);

        NGUIUtil.setSpriteContent(btn, "gold_machine_title");

        return true;
    }

    public override UITweener doHideAnimationLeftOut(GameObject target)
    {
        return base.doHideAnimationLeftOut(target);
    }

    public override UITweener doHideAnimationRightOut(GameObject target)
    {
        GameObject g = getChildTarget(target, "list");

        UITable list = g.GetComponent<UITable>();
        float end_ = 0;
        if (list != null)
        {
            end_ = list.width;
        }
        // The end x is the show animation's start x plus the table width. For example, a width of
        // 300 gives x = 720 at y = 1300; without a UITable the list ends at x = 420.
        TweenPosition tp = TweenPosition.Begin(g, 1.0f, new Vector3(420 + end_, 1300, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.steeperCurves = true;

        return tp;
    }

    public override UITweener doShowAnimationLeftIn(GameObject target)
    {
        return base.doShowAnimationLeftIn(target);
    }

    public override UITweener doShowAnimationRightIn(GameObject target)
    {
        GameObject g = getChildTarget(target, "list");
        // Snaps the list to x = 420 first, so the one-second slide to x = -320 always starts from
        // the same point, whatever its previous position was.
        g.transform.localPosition = new Vector3(420, 1300, 0);

        TweenPosition tp = TweenPosition.Begin(g, 1.0f, new Vector3(-320, 1300, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.steeperCurves = true;

        return tp;
    }

    IEnumerator delayStart(GameObject target, float time)
    {
        yield return new WaitForSeconds(time);

        TweenPosition tp = TweenPosition.Begin(target, 0.5f, new Vector3(-320, 1300, 0));
        tp.method = UITweener.Method.EaseIn;
    }

    /// <summary>
    /// Returns the first object visited whose name equals the given name; returning true on that
    /// match ends the visit. Returns null when the name is null or nothing matches.
    /// </summary>
    private GameObject getChildTarget(GameObject go, String name)
    {
        GameObject target = null;
        if (name != null)
        {
            UnityUtil.Visit(go, delegate(GameObject innerGo)
            {
                if (name.Equals(innerGo.name))
                {
                    target = innerGo;
                    return true;
                }

                return false;
            });
        }

        return target;
    }
}
