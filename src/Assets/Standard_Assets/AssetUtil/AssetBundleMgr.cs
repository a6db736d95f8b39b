/*
 * Queues asset bundle loads by URL and runs them as coroutines on the main thread. get rewrites
 * the URL to a platform-specific path and getOrigin keeps it as given; both merge callers for a
 * URL already pending into one queue item. LateUpdate starts one item per frame per attached
 * component. Its Getter answers from a weak-reference memory cache, a local file or Unity's
 * download cache, calls every waiting callback and removes the pending entry. batchGet builds on
 * get, counting outstanding answers and reporting the set once all have arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleMgr: MonoBehaviour 
{
    /// <summary>
    /// Gates the diagnostic logs; exceptions caught around callbacks are logged regardless.
    /// </summary>
    public static bool LOG = false;

    public delegate void OnSuccess(string url, AssetBundle bundle, object tag);
	public delegate void OnFailure(string url, string msg, object tag);

    public delegate void OnBatchSuccess(List<string> urls, Dictionary<string, AssetBundle> res, object tag);
    public delegate void OnBatchFailure(List<string> urls, string msg, object tag);
	
	/// <summary>
	/// Pending items waiting for LateUpdate to start them.
	/// </summary>
	private static Queue mQueue = Queue.Synchronized(new Queue());
	/// <summary>
	/// Keyed by each item's url field (the platform path for get, the raw URL for getOrigin), which
	/// is also the key Getter removes when it ends.
	/// </summary>
	private static Dictionary<string, QueueItem> mQueuedItem = new Dictionary<string, QueueItem>();

    /// <summary>
    /// ori is the URL the caller passed and is what every callback receives; url is the one
    /// actually loaded.
    /// </summary>
    private class QueueItem
    {
        public string ori;
        public string url;

        public Queue callbacks = Queue.Synchronized(new Queue());

        public QueueItem()
        {
        }

        public void add(object tag, OnSuccess onSuccess, OnFailure onFailure)
        {
            callbacks.Enqueue(new Callback(tag, onSuccess, onFailure));
        }

        /// <summary>
        /// Empties the callback queue in order, dropping entries without a success handler; each
        /// handler is wrapped so one exception does not cut off the rest.
        /// </summary>
        public void OnSuccess(AssetBundle assetBundle)
        {
            while (callbacks.Count > 0)
            {
                Callback callback = (Callback)callbacks.Dequeue();
                if (callback == null || callback.onSuccess == null)
                {
                    continue;
                }

                try
                {
                    callback.onSuccess(ori, assetBundle, callback.tag);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }

        /// <summary>
        /// Same draining as OnSuccess, with the failure handlers and the error text.
        /// </summary>
        public void OnFailure(string error)
        {
            while (callbacks.Count > 0)
            {
                Callback callback = (Callback)callbacks.Dequeue();
                if (callback == null || callback.onFailure == null)
                {
                    continue;
                }

                try
                {
                    callback.onFailure(ori, error, callback.tag);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }

    private class Callback
    {
        public object tag;
        public OnSuccess onSuccess;
        public OnFailure onFailure;

        public Callback(object tag, OnSuccess onSuccess, OnFailure onFailure)
        {
            this.tag = tag;
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
        }
    }

    /// <summary>
    /// Starts at most one coroutine per frame per component, so with 5 items pending and one
    /// component the last starts four frames after the first.
    /// </summary>
    void LateUpdate()
	{
		if (mQueue.Count <= 0)
		{
		    return;
		}

		QueueItem item = mQueue.Dequeue() as QueueItem;
        if (item == null)
        {
            return;
        }

		Getter getter = new Getter(item);
		StartCoroutine(getter.GetEnumerator());
	}
	
	/// <summary>
	/// Returns false only for a null go; otherwise queues or joins a load and returns true, so
	/// callbacks come from LateUpdate or the coroutine it starts, never during this call.
	/// </summary>
	public static bool get(GameObject go, string url, object tag, OnSuccess onSuccess, OnFailure onFailure = null)
	{
	    if (go == null)
	    {
	        return false;
	    }

		if (go.GetComponent<AssetBundleMgr>() == null)
		{
			go.AddComponent<AssetBundleMgr>();
		}

        string key = withPlatform(url);
        QueueItem queueItem = null;
        mQueuedItem.TryGetValue(key, out queueItem);

        if (queueItem == null)
        {
            queueItem = new QueueItem();
            queueItem.ori = url;
			queueItem.url = withPlatform(url);
            queueItem.add(tag, onSuccess, onFailure);
            mQueue.Enqueue(queueItem);
            mQueuedItem.Add(key, queueItem);
        }
        else
        {
            queueItem.add(tag, onSuccess, onFailure);
        }

		return true;
	}
	
	/// <summary>
	/// Same as get without the platform rewrite, so the URL is loaded and keyed exactly as given.
	/// </summary>
	public static bool getOrigin(GameObject go, string url, object tag, OnSuccess onSuccess, OnFailure onFailure = null)
	{
	    if (go == null)
	    {
	        return false;
	    }
        
		if (go.GetComponent<AssetBundleMgr>() == null)
        {
            go.AddComponent<AssetBundleMgr>();
        }
        
		string key = url;
        QueueItem queueItem = null;
        mQueuedItem.TryGetValue(key, out queueItem);
        
		if (queueItem == null)
        {
            queueItem = new QueueItem();
            queueItem.ori = url;
			queueItem.url = url;
            queueItem.add(tag, onSuccess, onFailure);
            mQueue.Enqueue(queueItem);
            mQueuedItem.Add(key, queueItem);
        }
        else
        {
            queueItem.add(tag, onSuccess, onFailure);
        }
        
		return true;
    }

    /// <summary>
    /// Calls get for every URL with shared closures over expectCount and res. Because get never
    /// answers during the call, the loop finishes counting before any callback decrements. The
    /// answer that brings the count to zero reports: onBatchSuccess if at least one bundle arrived,
    /// else onBatchFailure with the last error. Example: 3 URLs, one failing: the third answer sees
    /// count 0 and res holding 2 entries, so success is reported.
    /// </summary>
    public static bool batchGet(GameObject go, List<string> urls, object tag, 
        OnBatchSuccess onBatchSuccess, OnBatchFailure onBatchFailure = null)
    {
        if (go == null || urls == null || urls.Count <= 0)
        {
            return false;
        }

        bool hasAsset = false;
        int expectCount = 0;
        Dictionary<string, AssetBundle> res = new Dictionary<string, AssetBundle>();

        foreach (string item in urls)
        {
            bool valid = AssetBundleMgr.get(go, item, tag,
                (string u, AssetBundle bundle, object t) =>
                {
                    expectCount--;
                    // res is keyed by the caller's URL; a URL listed twice is counted twice but
                    // stored once.
                    if (!res.ContainsKey(u))
                    {
                        res.Add(u, bundle);
                    }
                    if (expectCount > 0)
                    {
                        return;
                    }

                    if (res.Count > 0)
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnBatchSuccess:url count:" + urls.Count + " suc count:" + res.Count);
                        }
                        if (onBatchSuccess != null)
                        {
                            try
                            {
                                onBatchSuccess(urls, res, tag);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e);
                            }
                        }
                    }
                    else
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnBatchFailure:url count:" + urls.Count);
                        }

                        if (onBatchFailure != null)
                        {
                            try
                            {
                                onBatchFailure(urls, string.Empty, tag);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e);
                            }
                        }
                    }
                },
                (string ue, string msg, object te) =>
                {
                    expectCount--;
                    if (expectCount > 0)
                    {
                        return;
                    }

                    if (res.Count > 0)
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnBatchSuccess:url count:" + urls.Count + " suc count:" + res.Count);
                        }
                        if (onBatchSuccess != null)
                        {
                            try
                            {
                                onBatchSuccess(urls, res, tag);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e);
                            }
                        }
                    }
                    else
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnBatchFailure:url count:" + urls.Count);
                        }

                        if (onBatchFailure != null)
                        {
                            try
                            {
                                onBatchFailure(urls, msg, tag);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e);
                            }
                        }
                    }
                });

            // get returns false only for a null go, already excluded above, so every URL is
            // counted here.
            if (valid)
            {
                expectCount++;
                hasAsset = true;
            }
        }

        if (!hasAsset)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Clears Unity's cache used by LoadFromCacheOrDownload and logs whether that worked; local
    /// files and the memory cache stay as they are.
    /// </summary>
    public static void clearCache()
    {
        bool suc = Caching.CleanCache();
        Debug.Log("Asset:clearCache:" + suc);
    }

    private class Getter
    {
        private QueueItem item;
        /// <summary>
        /// Shared by every Getter: loaded URL to a weak reference of the bundle built for it; dead
        /// entries are dropped on lookup.
        /// </summary>
        private static Dictionary<string, WeakReference> mCache = new Dictionary<string, WeakReference>();

        public Getter(QueueItem item)
        {
            this.item = item;
        }

        /// <summary>
        /// Tries the memory cache, then a local file, then Unity's download cache, waits for the
        /// WWW, and calls the item's success or failure callbacks. The finally removes the pending
        /// entry however the coroutine ends, so later gets start a new load.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            string url = item.url;
            
            try
            {
                WeakReference wr = null;
                mCache.TryGetValue(url, out wr);

                if (wr != null)
                {
                    AssetBundle bundle = (AssetBundle)wr.Target;

                    if (wr.IsAlive && bundle != null)
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnSuccess Memory Cached:" + url);
                        }
                        try
                        {
                            item.OnSuccess(bundle);
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }
                        yield break;
                    }
                    else
                    {
                        if (LOG)
                        {
                            Debug.Log("Asset:OnRecycled:" + url);
                        }
                        mCache.Remove(url);
                    }
                }

                long before = TimeUtil.currentTimeMillis();

                if (LOG)
                {
                    Debug.Log("Asset:OnStartLoadFromCacheOrDownload:" + url);
                }

				// The local name inserts the platform before the extension: "hero.unity3d" becomes
				// "hero.<platform>.unity3d" under the cache model directory.
				string assetName = AssetManager.getFileName(url);
				int index = assetName.LastIndexOf(".");
				string localPath = Util.getSystemExtraDir() + Constants.CACHE_PATH + Constants.CACHE_MODEL + assetName.Substring(0, index) +
										"." + Platform.getPlatform() + assetName.Substring(index);

				WWW www = null;
				if (File.Exists(localPath))
				{
					string localUrl = "file:///" + localPath;
					Debug.Log("AssetBundleUrl: Hit");
					www = new WWW(localUrl);
				}
				else
				{
					// Version 5 is passed for every URL; Unity reuses a cached copy only for the
					// same URL and version.
					www = WWW.LoadFromCacheOrDownload(url, 5);
				}

                yield return www;

                if (LOG)
                {
                    Debug.Log("Asset:OnStartLoadFromCacheOrDownloadEnd:" + (TimeUtil.currentTimeMillis() - before) + "ms:" + url);
                }

                AssetBundle assetBundle = null;
				try
				{
					// Reading assetBundle can throw after a failed download, so it is guarded;
					// null leads to the failure branch.
					assetBundle = www.assetBundle;
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}

                if (assetBundle != null)
                {
                    if (!mCache.ContainsKey(url))
                    {
                        mCache.Add(url, new WeakReference(assetBundle));
                    }
                    
                    if (LOG)
                    {
                        Debug.Log("Asset:OnSuccess:" + url);
                    }
                    
                    try
                    {
                        // Callbacks must take what they need from the bundle during this call,
                        // because the Unload(false) below releases the bundle while keeping
                        // objects already loaded from it.
                        item.OnSuccess(assetBundle);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }

                    if (assetBundle == null && LOG)
                    {
                        Debug.Log("Asset:OnAssetBundleReleased:" + url);
                    }
                    assetBundle.Unload(false);
                }
                else
                {
                    if (LOG)
                    {
                        Debug.Log("Asset:OnFailure:" + url + ", error:" + www.error);
                    }
                    try
                    {
                        item.OnFailure(www.error);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                }

                // Frees the WWW whatever the outcome.
                www.Dispose();
                www = null;
            }
            finally
            {
                AssetBundleMgr.mQueuedItem.Remove(url);
            }
        }
    }

    /// <summary>
    /// Inserts the platform name as a directory before the last path segment; null for a null URL
    /// or one without '/'.
    /// </summary>
    private static string withPlatform(string url)
    {
        if (url == null)
        {
            return null;
        }

        int index = url.LastIndexOf("/");
        if (index < 0)
        {
            return null;
        }

        url = url.Substring(0, index) + "/" + Platform.getPlatform() + url.Substring(index);
        return url;
    }
}
