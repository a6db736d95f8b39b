/*
 * Shows silver-type levels on a shelf grid. OnStart shows the guide toast, configures button
 * sounds and asks LevelManager to refresh user levels through a callback. OnUpdate polls until a
 * list exists from that callback or from getUserLevelList, then builds the grid once. Building
 * replaces any existing "ShelfGrid" child with a new prefab instance and filters the levels. It
 * then hands them to ShelfGrid through LevelAdapter, which creates one item prefab per entry when
 * the grid asks for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Constants;

public class ChooseSilverMachine : ScenesBase
{
    /// <summary>
    /// Gives ShelfGrid a count and a view for each index over the filtered list. setList must be
    /// called before getCount or getView.
    /// </summary>
    public class LevelAdapter : ShelfAdapter
    {
        private List<UserLevel> mList;
        public void setList(List<UserLevel> list)
        {
            mList = list;
        }
        public override int getCount()
        {
            return mList.Count;
        }
        public override GameObject getView(int index)
        {
            // Each call creates a new instance bound to the entry at that index, and the returned
            // object belongs to the caller.
            GameObject go = Instantiate(Resources.Load(ChooseSilverMachine.SILVER_LEVEL_ITEM))as GameObject;

            SilverMachineItem item = go.AddComponent<SilverMachineItem>();

            item.setLevel(mList[index]);

            return go;
        }
    }

    public const String SILVER_LEVEL_ITEM = "Prefab/NewUI/ShelfItem";

    // for display
    private List<UserLevel> mUserLevel;
    private Boolean mUpdate = true;

    public List<UserLevel> userLvls
    {
        get { return mUserLevel; }
        set { mUserLevel = value; }
    }

    public override void OnStart()
    {
        SettingMgr.guide("choose_silver", delegate(String guide)
        {
            ScenesBase.showToast(guide, 5, "xiaoxiong");
        });

        AudioMgr.configSceneButtonSound();

        LevelManager.updateUserLevel(delegate(List<UserLevel> lvls)
        {
            userLvls = lvls;
        });
    }

    public override void OnUpdate()
    {
        if (mUpdate)
        {
            if (mUserLevel != null || (mUserLevel = LevelManager.getUserLevelList()) != null)
            {
                setupUserLvlList(userLvls);

                mUpdate = false;
            }
        }
    }

    // Setup User Level List, layout the content
    private void setupUserLvlList(List<UserLevel> ulvls)
    {
        // Removes the grid from any earlier build, so repeated builds do not stack grids.
        Transform t = gameObject.transform.FindChild("ShelfGrid");
        if (t != null)
        {
            Destroy(t.gameObject);
        }

        GameObject go = Instantiate(Resources.Load("Prefab/NewUI/ShelfGrid"))as GameObject;
        // Only more than nine entries, for example 10, make the grid draggable. Zeroing x and z
        // leaves only the y part of the drag scale.
        if (ulvls != null && ulvls.Count > 9)
        {
            UIDraggablePanel dp = go.AddComponent<UIDraggablePanel>();
            dp.scale.x = 0;
            dp.scale.z = 0;
        }
        // The fixed name is what FindChild above looks for on the next rebuild.
        go.name = "ShelfGrid";
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0, -20, 0);
        go.transform.localScale = new Vector3(1, 1, 1);

        ShelfGrid sg = go.AddComponent<ShelfGrid>();

        List<UserLevel> list = new List<UserLevel>();
        foreach (UserLevel userLvl in ulvls)
        {
            if (userLvl != null
                && userLvl.levelType == (int)LevelType.SILVER)
            {
                Level lvl = LevelManager.GetLevel((int)userLvl.levelType, (int)userLvl.levelNum);

                // Keeps only silver entries whose Level record has status 0.
                if (lvl != null && lvl.status == 0)
                {
                    list.Add(userLvl);
                }
            }
        }

        LevelAdapter adapter = new LevelAdapter();
        adapter.setList(list);
        sg.setAdapter(adapter);
        // Called directly after the adapter is set, so the grid lays out its items now rather than
        // on a later frame.
        sg.OnUpdate();
    }

    // ---- Override base functions ----
    public override bool setupTopTitle(GameObject btn)
    {
        btn.SetActiveRecursively(true);

        NGUIUtil.setSpriteContent(btn, "silver_machine_title");

        return true;
    }
}
