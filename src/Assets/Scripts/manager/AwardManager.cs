/*
 * Keeps four static lists (award cycles, user toys, exchange awards and show-off awards), each
 * filled by an update method that calls a WeltelixAPI endpoint and deserializes a non-empty reply
 * into a ResultTemplate. Only a reply with code 0 and non-null data reaches the matching setter,
 * so an empty, failed or null-data reply leaves the previous list in place. A setter stores a
 * non-null list, but turns a null argument into a fresh fetch. The getters return the stored
 * reference, which stays null until the first accepted reply.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class AwardManager
{
    /// <summary>
    /// All four fields start null and are shared by every caller. Each is only ever replaced as a
    /// whole list, never merged with the old one.
    /// </summary>
    public static List<TeldalinAwardCycle>      mAwardCycles;
    public static List<Toy>                   mUserToys;
    public static List<GoodItem>              mExchangeAwards;
    public static List<GoodItem>              mShowoffAwards;


    public static void updateAwardCycle()
    {
        WeltelixAPI.Award.loadAwardCycle( 
        new RPC.Callback( 
            null, 
            delegate(string res, System.Net.WebHeaderCollection headers)
            {
               Debug.Log("Award Manager loadAwardCycle:" + res);
                // A null or empty reply, a null parse result, a nonzero code or null data are all
                // dropped silently here, and the cached list keeps its old value.
                if (res != null && res.Length > 0)
                {
                    ResultTemplate<List<TeldalinAwardCycle>> r = JsonUtil.DeserializeObject<ResultTemplate<List<TeldalinAwardCycle>>>(res);
                    if (r != null)
                    {
                        if (r.code == 0 && r.data != null)
                        {
                            setTeldalinAwardCycleList(r.data);
                        }
                    }
                }
            }
        
        )
        );
        
    }

    public static List<TeldalinAwardCycle> getAwardCycles()
    {
        return mAwardCycles;
    }

    /// <summary>
    /// A null argument does not clear the cache; it starts a new load instead. The callback only
    /// passes non-null data back in, so this cannot recurse through the callback.
    /// </summary>
    public static void setTeldalinAwardCycleList( List<TeldalinAwardCycle> list )
    {
        if (list != null)
        {
            mAwardCycles = list;
        }
        else
        {
            updateAwardCycle();
        }
    }


    public static void updateUserToyMap()
    {
        WeltelixAPI.Award.loadUserToyMap(
        new RPC.Callback(null, 
        delegate(string res, System.Net.WebHeaderCollection headers){
            Debug.Log("Award Manager loadUserToyMap:" + res);
            if(res != null && res.Length > 0)
            {
                ResultTemplate<List<Toy>> r = JsonUtil.DeserializeObject<ResultTemplate<List<Toy>>>(res);
                if(r != null)
                {
                    if(r.code == 0 && r.data != null)
                    {
                        setUserToyList(r.data);
                    }
                }
            }
        
        }));
    }

    /// <summary>
    /// Same contract as setTeldalinAwardCycleList: non-null replaces the cached toys, null asks the
    /// server again.
    /// </summary>
    public static void setUserToyList(List<Toy> list)
    {
        if(list != null)
        {
            mUserToys = list;
        }
        else
        { 
            updateUserToyMap();
        }
    }

    /// <summary>
    /// The live list is returned, not a copy, so a caller that edits it changes what every other
    /// caller sees.
    /// </summary>
    public static List<Toy> getUserToys()
    {
        return mUserToys;
    }

    public static void updateExchangeAward()
    {
        WeltelixAPI.PropShop.getExchangeOrderList(0, 1000,
        new RPC.Callback(null,
        delegate(string res, System.Net.WebHeaderCollection headers){
            Debug.Log(" Award Manager updateExchangeAward:" + res);
            if(res != null && res.Length > 0)
            {
                ResultTemplate<List<GoodItem>> r = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                // The three checks are combined in one condition here, but they reject the same
                // replies as the nested checks in updateAwardCycle.
                if(r != null && r.code == 0 && r.data != null)
                {
                    setExchangeAwardList(r.data);
                }
            }
        
        }));
    }

    public static void setExchangeAwardList(List<GoodItem> list)
    {
        if (list != null)
        {
            mExchangeAwards = list;
        }
        else
        {
            updateExchangeAward();
        }
    }

    public static List<GoodItem> getExchangeAwards()
    {
        return mExchangeAwards;
    }

    public static void updateShowOffList()
    {
        WeltelixAPI.PropShop.getShowOffList(0, 99,
        new RPC.Callback(null,
                delegate(string res, System.Net.WebHeaderCollection headers)
                {
                    Debug.Log("updateShowOffList:" + res);
                        if (res != null && res.Length > 0)
                        {
                            ResultTemplate<List<GoodItem>> r = JsonUtil.DeserializeObject<ResultTemplate<List<GoodItem>>>(res);
                            if (r != null && r.code == 0 && r.data != null)
                            {
                                setShowOffList(r.data);
                            }
                        }

                }));
    }

    /// <summary>
    /// Null triggers updateShowOffList rather than emptying mShowoffAwards.
    /// </summary>
    public static void setShowOffList(List<GoodItem> list)
    {
        if (list != null)
        {
            mShowoffAwards = list;
        }
        else
        {
            updateShowOffList();
        }
    }

    public static List<GoodItem> getShowoffAwards()
    {
        return mShowoffAwards;
    }



}
