/*
 * Caches the capsule list from the server: updateCapsules requests it and, on a reply with code 0,
 * stores its data, which getCapsules then returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;

public class CapsulesManager{
	

    /// <summary>
    /// Null until the first successful reply or setCapsules call; an empty, unparsable or
    /// nonzero-code reply leaves the previous list in place.
    /// </summary>
    private static List<Capsule> mCapsules = null;

    public static void updateCapsules()
    {
        WeltelixAPI.Play.loadCapsules(
        new RPC.Callback(null,
        delegate(string res, System.Net.WebHeaderCollection headers){

            Debug.Log("loadCapsules:" + res);
            if(null != res && res.Length > 0) {
                ResultTemplate<List<Capsule> > r = 
                    JsonUtil.DeserializeObject<ResultTemplate<List<Capsule> > >(res);
                if(null != r) {
                    if(0 == r.code) {
                        setCapsules(r.data);
                    }
                }
            }
        }));
    }

    public static void setCapsules(List<Capsule> c)
    {
        mCapsules = c;
    }

    public static List<Capsule> getCapsules()
    {
        return mCapsules;
    }

}
