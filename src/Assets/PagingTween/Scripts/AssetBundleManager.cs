/*
 * Loads asset bundles by URL through a weak-reference memory cache and a disk directory that
 * stores each download under the MD5 hex of its URL. get answers live memory hits at once, merges
 * repeat requests for a URL already in flight into one queue item, and hands new items to a
 * thread-pool worker. The worker reads the disk copy, or downloads and writes one, then puts the
 * item on a synchronized queue. Update on the main thread builds the bundle from the disk file and
 * fires the waiting callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using System.Threading;
using System.Security.Cryptography;
using System.Text;

public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Items handled per Update call; with 7 waiting, one component takes 3, 3, then 1 over three
    /// frames. Every attached component drains the same static queue.
    /// </summary>
    private const int PROCESS_COUNT_PER_FRAME = 3;

    /// <summary>
    /// Weak references let built bundles be collected; dead entries are removed when get next looks
    /// them up.
    /// </summary>
    private static Dictionary<string, WeakReference> mCache = new Dictionary<string, WeakReference>();
    /// <summary>
    /// URLs with a load in flight; only get and Update touch it, and Update removes the entry after
    /// the callbacks have run.
    /// </summary>
    private static Dictionary<string, QueueItem> mQueued = new Dictionary<string, QueueItem>();
    /// <summary>
    /// Filled from worker threads and drained by Update, hence the synchronized wrapper.
    /// </summary>
    private static Queue mQueue = Queue.Synchronized(new Queue());

    private static string mPath = Util.getSystemExtraDir() + "/cache/assetbundle/";

    public delegate void OnSuccess(string url, AssetBundle bundle, object tag);
    public delegate void OnFailure(string url, string msg, object tag);

    /// <summary>
    /// Returns false only for a null root or a null or empty URL, otherwise true even when the
    /// result comes later. A live cache hit calls onSuccess before returning; on a miss go gets
    /// this component so Update runs, and onFailure can fire only from there.
    /// </summary>
    public static bool get(GameObject go, string url, object tag, OnSuccess onSuccess, OnFailure onFailure = null)
    {
        GameObject root = UnityUtil.GetRoot(go);
        if (root == null || url == null || url.Length <= 0)
        {
            return false;
        }

        WeakReference wr = null;
        mCache.TryGetValue(url, out wr);

        if (wr != null)
        {
            if (wr.IsAlive && wr.Target != null)
            {
                Debug.Log("AssetBundle:OnSuccessMemoryCached:" + url);

                if (onSuccess != null)
                {
                    onSuccess(url, (AssetBundle)wr.Target, tag);
                }

                return true;
            }
            else
            {
                Debug.Log("AssetBundle:Recycled:" + url);
                // Target collected: drop the entry and load again.
                mCache.Remove(url);
            }
        }

        if (go.GetComponent<AssetBundleManager>() == null)
        {
            go.AddComponent<AssetBundleManager>();
        }

        QueueItem queueItem = null;
        mQueued.TryGetValue(url, out queueItem);

        if (queueItem != null)
        {
            queueItem.add(onSuccess, onFailure, tag);
            return true;
        }

        queueItem = new QueueItem(url, onSuccess, onFailure, tag);
        mQueued.Add(url, queueItem);

        // The item is in mQueued before the worker starts, so gets made during the load join it.
        ThreadPool.QueueUserWorkItem(ThreadPoolWork, queueItem);

        return true;
    }

    private static void ThreadPoolWork(object state)
    {
        QueueItem queueItem = (QueueItem)state;
        byte[] data = readFile(queueItem.fileName);
        if (data != null && data.Length > 0)
        {
            queueItem.data = data;
            mQueue.Enqueue(queueItem);
        }
        else
        {
            try
            {
                Debug.Log("AssetBundle:StartDownload:" + queueItem.url);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(queueItem.url);
                request.ContentType = "application/octet-stream";
                // 30 s to get a response, 60 s for each stream read or write.
                request.Timeout = 30000;
                request.ReadWriteTimeout = 60000;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.BeginGetResponse(
                    new AsyncCallback(WebRequestCallback),
                    new WebAsyncState(queueItem, request)
                    );
            }
            catch (Exception e)
            {
                Debug.Log("AssetBundle:ExceptionDownload:" + queueItem.url);
                Debug.Log(e);

                // Queued even when the request cannot start, so Update still runs the failure
                // callbacks and clears mQueued; otherwise the URL would stay pending.
                mQueue.Enqueue(queueItem);
            }
        }
    }

    private class WebAsyncState
    {
        public QueueItem queueItem;
        public HttpWebRequest request;

        public WebAsyncState(QueueItem queueItem, HttpWebRequest request)
        {
            this.queueItem = queueItem;
            this.request = request;
        }
    }

    /// <summary>
    /// Copies the response in 1 KB reads, stores it on the item and writes the disk file. Empty
    /// bodies and failed writes return early, but the finally block queues the item on every exit,
    /// and Update judges success only by whether a bundle can be built from the file.
    /// </summary>
    public static void WebRequestCallback(IAsyncResult res)
    {
        QueueItem item = null;

        try
        {
            WebAsyncState state = (WebAsyncState)res.AsyncState;
            item = state.queueItem;
            string fileName = item.fileName;

            HttpWebRequest request = state.request;

            MemoryStream stream = new MemoryStream(32 * 1024);
            using (HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(res))
            using (Stream responseStream = response.GetResponseStream())
            {
                byte[] buffer = new byte[1024];
                int count = -1;
                while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    stream.Write(buffer, 0, count);
                }
            }

            byte[] data = stream.ToArray();
            item.data = data;

            if (data == null || data.Length <= 0)
            {
                return;
            }

            if (!writeFile(fileName, data))
            {
                return;
            }
        }
        catch (Exception e)
        {
            Debug.Log("AssetBundle:ExceptionDownload:" + item.url);
            Debug.Log(e);
        }
        finally
        {
            mQueue.Enqueue(item);
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// Builds each bundle from the cached file rather than from the item's data, caches it, then
    /// drains the callbacks: onSuccess when a bundle exists, else onFailure with an empty message.
    /// Each call is wrapped so one that throws does not stop the rest.
    /// </summary>
    void Update()
    {
        int processCount = 0;

        while (mQueue.Count > 0)
        {
            QueueItem queueItem = (QueueItem)mQueue.Dequeue();
            string url = queueItem.url;
            Queue callbacks = queueItem.callbacks;
            string fileName = queueItem.fileName;
            byte[] data = queueItem.data;

            try
            {
                AssetBundle bundle = null;
                string path = mPath + fileName;

                try
                {
                    if (fileName != null)
                    {
                        Debug.Log("AssetBundle:StartCreateFromFile:" + queueItem.url + ":" + path);
                        // A missing or bad file leaves bundle null or throws into the catch;
                        // either way the failure callbacks run.
                        bundle = AssetBundle.CreateFromFile(path);

                        if (bundle != null)
                        {
                            Debug.Log("AssetBundle:SuccessCreateFromFile:" + queueItem.url + ":" + path);

                            mCache.Add(url, new WeakReference(bundle));
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("AssetBundle:ExceptionCreate:" + queueItem.url + ":" + path);
                    Debug.Log(e);
                }

                while (callbacks.Count > 0)
                {
                    CallbackItem item = (CallbackItem)callbacks.Dequeue();

                    try
                    {
                        if (bundle != null)
                        {
                            if (item.onSuccess != null)
                            {
                                Debug.Log("AssetBundle:OnSuccess:" + url);
                                item.onSuccess(url, bundle, item.tag);
                            }
                        }
                        else
                        {
                            if (item.onFailure != null)
                            {
                                Debug.Log("AssetBundle:OnFailure:" + url);
                                item.onFailure(url, string.Empty, item.tag);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
            finally
            {
                // Removed even if something throws, so the next get for this URL starts a new
                // load.
                mQueued.Remove(url);
            }

            processCount++;
            if (processCount >= PROCESS_COUNT_PER_FRAME)
            {
                break;
            }
        }
    }

    /// <summary>
    /// One pending URL: file name fixed at construction, data set on a worker thread, callbacks
    /// held in arrival order.
    /// </summary>
    private class QueueItem
    {
        public string url;
        public byte[] data;
        public string fileName;

        public Queue callbacks = Queue.Synchronized(new Queue());

        public QueueItem(string url, OnSuccess onSuccess, OnFailure onFailure, object tag)
        {
            this.url = url;
            fileName = AssetBundleManager.md5(url);

            callbacks.Enqueue(new CallbackItem(onSuccess, onFailure, tag));
        }

        public void add(OnSuccess onSuccess, OnFailure onFailure, object tag)
        {
            callbacks.Enqueue(new CallbackItem(onSuccess, onFailure, tag));
        }
    }

    private class CallbackItem
    {
        public OnSuccess onSuccess;
        public OnFailure onFailure;
        public object tag;

        public CallbackItem(OnSuccess onSuccess, OnFailure onFailure, object tag)
        {
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
            this.tag = tag;
        }
    }

    /// <summary>
    /// Blocking fetch of the whole body, or null after logging an exception; it writes no cache
    /// file and touches no queue.
    /// </summary>
    private static byte[] loadUrl(string url)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = CredentialCache.DefaultCredentials;
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            MemoryStream stream = new MemoryStream(32 * 1024);

            byte[] buffer = new byte[1024];
            int count = -1;
            while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                stream.Write(buffer, 0, count);
            }

            return stream.ToArray();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return null;
        }
    }

    /// <summary>
    /// Null when the file is absent or reading throws; an empty file yields an empty array, which
    /// ThreadPoolWork also treats as a miss.
    /// </summary>
    private static byte[] readFile(string fileName)
    {
        try
        {
            string path = mPath + fileName;
            if (!File.Exists(path))
            {
                return null;
            }

            Debug.Log("AssetBundle:ReadFile:" + path);
            byte[] data = File.ReadAllBytes(path);
            return data;
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return null;
        }
    }


    /// <summary>
    /// Creates the directory on first use and overwrites any existing file; false for null data or
    /// any IO exception.
    /// </summary>
    private static bool writeFile(string fileName, byte[] data)
    {
        try
        {
            if (data == null)
            {
                return false;
            }

            if (!Directory.Exists(mPath))
            {
                Directory.CreateDirectory(mPath);
            }

            string path = mPath + fileName;

            Debug.Log("AssetBundle:WriteFile:" + path);
            File.WriteAllBytes(path, data);

            return true;
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }
    }

    /// <summary>
    /// Each of the 16 hash bytes of the UTF-8 string becomes two lowercase hex digits (byte 10
    /// gives "0a"), for a 32-character name; null gives null.
    /// </summary>
    public static string md5(string str)
    {
        if (str == null)
        {
            return null;
        }

        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();

        int len = hash.Length;

        for (int i = 0; i < len; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        return sb.ToString();
    }
}
