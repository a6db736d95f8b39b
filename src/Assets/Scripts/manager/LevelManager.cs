/*
 * Holds two static caches, the full level list and the player's per-level progress list, both
 * filled from WeltelixAPI replies and then queried by type and number. updateUserLevel replaces
 * the progress list, fires the registered update listeners and then the optional setter callback,
 * while updateLevel replaces the level list. getCurrentSilverUserLevel combines both caches: it
 * scans progress for type 0 entries and caps the result with getMaxSilverLevel, which reads the
 * level list. The progress list can also be edited locally through the add, remove and clear
 * methods without any server call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

//返回所有等级信息
public class LevelManager
{
    #region Properti
    public static List<Level> mLevelList;
    private static List<UserLevel> mUserLevelList;
    public static int LEVEL_TYPE = 0;
    #endregion
    #region Notify UI Update
    // 声明一个更新回调事件用于通知UI刷新
    public delegate void UpdateListener();
    static event UpdateListener mUpdateListener;
    public static void registUpdateListener(UpdateListener listener)
    {
        mUpdateListener += listener;
    }
    public static void removeUpdateListener(UpdateListener listener)
    {
        mUpdateListener -= listener;
    }
    /// <summary>
    /// Raising an event with no subscribers would call a null delegate, hence the check.
    /// </summary>
    private static void invokeUpdatListener()
    {
        if (mUpdateListener != null)
        {
            mUpdateListener();
        }
    }
    #endregion
    /// <summary>
    /// Returns the stored list itself, so callers see later local edits and can make their own.
    /// </summary>
    public static List<UserLevel> getUserLevelList()
    {
        return mUserLevelList;
    }

    /// <summary>
    /// Linear scan returning the first entry matching both type and number. Null means no list yet
    /// or no match, for example before updateUserLevel has stored a reply.
    /// </summary>
    public static UserLevel getUserLevel(int type, int num)
    {
        if (mUserLevelList != null)
        {
            foreach (UserLevel ul in mUserLevelList)
            {
                if (ul.levelType == type && ul.levelNum == num)
                {
                    return ul;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// List.Remove is tried first. If it finds nothing, the loop calls each stored entry's own
    /// Equals with lvl and removes the first match. Returns false when the list was never created.
    /// </summary>
    public static bool removeUserLevel(UserLevel lvl)
    {
        if (mUserLevelList != null)
        {
            bool boo = mUserLevelList.Remove(lvl);
            if (!boo)
            {
                foreach (UserLevel ul in mUserLevelList)
                {
                    if (ul.Equals(lvl))
                    {
                        boo = mUserLevelList.Remove(ul);
                        break;
                    }
                }
            }
            return boo;
        }
        return false;
    }

    public static void addUserLevel(UserLevel lvl)
    {
        if (mUserLevelList == null)
        {
            mUserLevelList = new List<UserLevel>();
        }
        mUserLevelList.Add(lvl);
    }

    /// <summary>
    /// A null argument is ignored. Entries are appended without any duplicate check, unlike
    /// SetUserLevelList, which replaces the whole list.
    /// </summary>
    public static void addUserLevels(List<UserLevel> lvls)
    {
        if (lvls == null) { return; }
        if (mUserLevelList == null)
        {
            mUserLevelList = new List<UserLevel>();
        }
        foreach (UserLevel ul in lvls)
        {
            mUserLevelList.Add(ul);
        }
    }

    public static void clearUserLevel()
    {
        if (mUserLevelList != null)
        {
            mUserLevelList.Clear();
        }
    }

    public static List<Level> GetLevelList()
    {
        return mLevelList;
    }

    /// <summary>
    /// Stores the reference as given, including null, which makes getMaxSilverLevel return -1 and
    /// GetLevel return null.
    /// </summary>
    public static void SetLevelList(List<Level> levelList)
    {
        mLevelList = levelList;  
    }

    public static void SetUserLevelList(List<UserLevel> userlevelList)
    {
        mUserLevelList = userlevelList;
    }

    //根据数组获得level
    public static int getMaxSilverLevel()
    {
        if (mLevelList == null)
        {
            return -1;
        }

        // Only levels with type 0 and a non-null num count, so -1 is returned when none qualify.
        int maxLevel = -1;
        foreach (Level l in mLevelList)
        {
            if (l.type != 0) { continue;  }
            if (l.num != null && l.num > maxLevel)
            {
                maxLevel = (int)l.num;
            }
        }
        return maxLevel;
    }

    //获得玩家当前开放的银币地图
    public static int getCurrentSilverUserLevel()
    {
        if (mUserLevelList == null)
        {
            //返回第一个银币地图
            return 0;
        }

        int nocleared = 0;  //未通关最小地图
        foreach (UserLevel ul in mUserLevelList)
        {
            if (ul == null) { continue; }
            if (ul.levelNum == null) { continue; }
            if (ul.levelType == null || ul.levelType != 0) { continue; }    //只取出银币关卡
            // Entries without tot8 are skipped even if they have been played.
            if (ul.tot8 == null) { continue; }

            // A cleared level (tot8 above 0) opens levelNum + 1, while a played one counts itself;
            // the highest candidate wins. Example: level 2 with tot8 3 gives 3, level 4 played
            // with tot8 0 gives 4, so nocleared ends at 4.
            if (ul.tot8 != null && ul.tot8 > 0)
            {
                nocleared = (int)ul.levelNum + 1 > nocleared ? (int)ul.levelNum + 1 : nocleared;
            }
            else if (ul.createDate != null)                                 //当前地图玩过
            {
                nocleared = (int)ul.levelNum > nocleared ? (int)ul.levelNum : nocleared;
            }
        }

        // The result is capped at the highest type 0 level, so with a maximum of 3 the 4 above
        // becomes 3. With no level list the cap is -1, so even a result of 0 becomes -1.
        int maxSilverLevelNum = getMaxSilverLevel();
        if (nocleared > maxSilverLevelNum)
        {
            return maxSilverLevelNum;
        }
        return nocleared;
    }

    /// <summary>
    /// Matches the same way as getUserLevel, but over the level list. A null num compared with an
    /// int is never equal, so such entries never match.
    /// </summary>
    public static Level GetLevel(int type, int num)
    {
        if(null == mLevelList || mLevelList.Count == 0)
        {
            return null;
        }
        for(int i = 0; i < mLevelList.Count; i++)
        {
            Level l = mLevelList[i];
            if(l.type == type && l.num == num)
            {
                return l;
            }
        }
        return null;
    }

    public static bool isLevelUnlocked(UserLevel ul)
    {
        // Both casts throw InvalidOperationException if the field is null, so callers must pass an
        // entry with type and number filled in.
        int t = (int)ul.levelType;
        int n = (int)ul.levelNum;
        // Level 0 or below is always open. Level n opens only when the entry for n - 1 of the same
        // type has tot8 above 0, e.g. level 3 needs entry (t, 2) with tot8 of at least 1.
        if (n <= 0) { return true; }
        UserLevel nuls = getUserLevel(t, n - 1);
        if (nuls != null && nuls.tot8 != null)
        {
            if (nuls.tot8.Value > 0)
            {
                return true;
            }
        }
        return false;
    }

    public static int AddToyCount(int levelType, int levelNum, int toyIndex, int count)
    {
        UserLevel ul = getUserLevel(levelType, levelNum);
        // With no progress entry for this type and number, nothing is recorded and 0 is returned.
        // Otherwise the count changes on the cached entry itself.
        if (ul == null) { return 0;  }
        ul.addToyCount(toyIndex, count);
       
        return (int)ul.getToyCount(toyIndex);
    }
    #region remote
    public static void updateUserLevel(UserManager.setValue<List<UserLevel>> set = null)
    {
        WeltelixAPI.MyToy.getUserLevelList(new RPC.Callback(
            delegate()
            {
            },
            delegate(string res, System.Net.WebHeaderCollection headers)
            {
                Debug.Log("userLevel:" + res);
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<List<UserLevel>> r = JsonUtil.DeserializeObject<ResultTemplate<List<UserLevel>>>(res);
                   
                    if (r.code == 0 && r.data != null)
                    {
                        List<UserLevel> levelList = r.data;
                        // The list is stored before listeners run so they read the new data, and
                        // the optional set callback runs last with the same list. A nonzero code
                        // or null data changes nothing and notifies no one.
                        SetUserLevelList(levelList);      //增加新的地图

                        //通知界面更新
                        invokeUpdatListener();
                        if (set != null)
                        {
                            set(levelList);
                        }
                    }
                }
           
            },
            delegate(string msg)
            {
            },
             delegate()
             {
             }
            ));
    }

    //获取所有银币关卡信息
    public static void updateLevel()
    {
        WeltelixAPI.MyToy.getLevelList(
            new RPC.Callback(
                delegate(string res, WebHeaderCollection headers)
                {
                    Debug.Log("level:" + res);
                    if (res != null && res.Length > 0)
                    {
                        ResultTemplate<List<Level>> r =
                            JsonUtil.DeserializeObject<ResultTemplate<List<Level>>>(res);
                        // Unlike the user level reply, null data is stored here too, which clears
                        // the level cache.
                        if (null != r && r.code == 0)
                        {
                            SetLevelList(r.data);
                        }
                    }
                }
                )
            );
    }
    #endregion
}
