/*
 * Holds server-driven settings in static fields: invite texts, loading-screen tips, the app store
 * URL and a coin text. update fills the text lists in one request, while the URL and coin text are
 * fetched one by one by config name. Every fetch is asynchronous and only overwrites a field once
 * a reply with code 0 and a value arrives, so getters return whatever has arrived so far. Loading
 * tips fall back to built-in defaults until a non-empty list is received.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ConfigMgr {

    public static string appstoreUrl = null;
    public static string coinContentStr = null;

    private static List<string> weiboInviteTexts = new List<string>();
    private static List<string> smsInviteTexts = new List<string>();
    private static List<string> loadingTexts = new List<string>();

    /// <summary>
    /// Fallback used whenever no loading texts have arrived or the server sent an empty list.
    /// </summary>
    private static List<string> DEFAULT_LOADING_TEXTS = 
        new List<string>(){"开始夹娃娃前，点击刷新能\n将娃娃刷新一次",
            "在夹娃娃时，左右滑动手指\n可以切换娃娃机视图",
                "为保证账号安全，请务必填写\n完整准确的个人资料",
        };

    public delegate void setValue<T>(T t);

    public static void setAppstoreUrl(string url) 
    {
        appstoreUrl = url;
    }

    public static void setCoinContentStr(string c)
    {
        coinContentStr = c;
    }

    /// <summary>
    /// The first call with no URL starts a fetch and still returns null; a call after the reply has
    /// arrived returns the stored value.
    /// </summary>
    public static string getAppstoreUrl() 
    {
        if(null == appstoreUrl) {
            updateAppstoreUrl((string url) => appstoreUrl = url);
        }
        return appstoreUrl;
    }


    public static List<string> getWeiboInviteTexts() 
    {
        return weiboInviteTexts;
    }

    public static List<string> getSmsInviteTexts() 
    {
        return smsInviteTexts;
    }

    public static List<string> getLoadingTexts()
    {
        if(null == loadingTexts || loadingTexts.Count <= 0) {
            return DEFAULT_LOADING_TEXTS;
        }
        return loadingTexts;
    }

    /// <summary>
    /// Picks evenly over the list; with the three defaults, r.Next(0, 3) yields 0, 1 or 2. A new
    /// Random is created on each call.
    /// </summary>
    public static string randomLoadingText()
    {
        List<string> ts = getLoadingTexts();
        if(null == ts || ts.Count <= 0) {
            return string.Empty;
        }
        System.Random r = new System.Random();
        int idx = r.Next(0, ts.Count);
        return ts[idx];
    }

    public static void update() 
    {
        WeltelixAPI.Config.loadConfigs(
                new RPC.Callback(
                    delegate(string res, System.Net.WebHeaderCollection headers){
                        LoadConfigsResult r = 
                            JsonUtil.DeserializeObject<LoadConfigsResult>(res);
                        if(null == r) { return; }
                        if(null == r.code || 0 != r.code) { return; } 
                        if(null == r.data) { return; }

                        // Each data field is itself a JSON array string parsed separately; one
                        // that fails to parse becomes an empty list, and an empty loading list
                        // makes getLoadingTexts fall back to the defaults.
                        weiboInviteTexts = JsonUtil.DeserializeArray<string>(r.data.weiboInviteTexts);
                        smsInviteTexts = JsonUtil.DeserializeArray<string>(r.data.smsInviteTexts);
                        loadingTexts = JsonUtil.DeserializeArray<string>(r.data.loadingTexts);
                        if(null == weiboInviteTexts) { weiboInviteTexts = new List<string>(); }
                        if(null == smsInviteTexts) { smsInviteTexts = new List<string>(); }
                        if(null == loadingTexts) { loadingTexts = new List<string>(); }
                        return; 
                    },
                    delegate(string res){
                        // A failed request only logs, so the stored texts are kept.
                        Debug.Log("loadConfigs:" + res);
                        return; 
                    }
                    ));
    }

    /// <summary>
    /// On success the value is stored in appstoreUrl before the optional set callback runs. A
    /// missing step anywhere (empty body, nonzero code, no data, null value) leaves both untouched.
    /// </summary>
    public static void updateAppstoreUrl(setValue<string> set = null) 
    {
        WeltelixAPI.Config.getConfigByName("appstore_url",
                new RPC.Callback(
                    delegate(string res, System.Net.WebHeaderCollection headers) {

                        Debug.Log("loadAppstoreUrl:" + res);
                        if(null != res && res.Length > 0) {
                            GetAppStoreUrlResult p = 
                                JsonUtil.DeserializeObject<GetAppStoreUrlResult>(res);
                            if(null != p) {
                                if(0 == p.code) {
                                    if(null != p.data) {
                                        if(null != p.data.value) {
                                            string v = p.data.value;
                                            setAppstoreUrl(v);
                                            if(null != set) {
                                                set(v);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    },
                    delegate(string res) {
                        Debug.Log("loadAppstoreUrl error :" + res);
                    }
        ));
    }
    /// <summary>
    /// Same flow as updateAppstoreUrl for the get_coin_str entry, parsed with the same result type
    /// and stored in coinContentStr. No getter in this class triggers it, so coinContentStr stays
    /// null until this is called.
    /// </summary>
    public static void updateGetCoinStr(setValue<string> set = null) {
        WeltelixAPI.Config.getConfigByName("get_coin_str",
            new RPC.Callback(
                delegate(string res, System.Net.WebHeaderCollection headers) {

                    Debug.Log("updateGetCoinStr:" + res);
                    if(null != res && res.Length > 0) {
                        GetAppStoreUrlResult p = 
                        JsonUtil.DeserializeObject<GetAppStoreUrlResult>(res);
                        if(null != p) {
                            if(0 == p.code) {
                                if(null != p.data) {
                                    if(null != p.data.value) {
                                        string v = p.data.value;
                                        setCoinContentStr(v);
                                        if(null != set) {
                                            set(v);
                                        }
                                    }
                                }
                            }
                        }
                    }
                },
                delegate(string res){
                    Debug.Log("updateGetCoinStr error :" + res);
                }
            ));
    }
}
