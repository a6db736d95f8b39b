/*
 * Loads images by URL for Unity objects and hands each caller a Texture2D through a callback,
 * checking a weak in-memory cache first, then a file cache, then a local absolute path or an HTTP
 * download. Calls to get only queue a request, and the singleton component's Update drains that
 * queue on the main thread. File and network reads run on ThreadPool workers, whose bytes come
 * back through a locked queue for Update to decode. Requests for the same URL key share one
 * callback queue in mCallbackMap, so only the first request starts a load. IMAGE_NUM_PER_FRAME
 * limits how much Update handles per frame.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using UnityEngine;
using System.Security.Cryptography;

public class ImageCache : MonoBehaviour
{
    /// <summary>
    /// Receives the decoded texture, or null when a retried load still gives a bad image, together
    /// with the caller's tag.
    /// </summary>
    public delegate void SetImage(Texture2D tt,object tag);
    
    /// <summary>
    /// URLs starting with this prefix use their whole string as the cache file name; see
    /// ImageEntity.
    /// </summary>
    public static  string Img91 = "91Img:";
	private static string mPath;
    /// <summary>
    /// Decoded textures by URL key; weak references let textures be collected, and dead entries are
    /// removed on lookup.
    /// </summary>
    private static Dictionary<string, WeakReference> mImageMemCache = new Dictionary<string, WeakReference>();
    /// <summary>
    /// A key is present while a load for it is in flight; its queue collects every caller waiting
    /// on that load until Update removes the key.
    /// </summary>
    private static Dictionary<string, Queue> mCallbackMap = new Dictionary<string, Queue>();
    /// <summary>
    /// Worker results waiting for decoding; it is locked because workers enqueue while Update
    /// dequeues.
    /// </summary>
    private static Queue<QueueMember> mRemoteTextureQueue = new Queue<QueueMember>();
	private static Queue mURLQueue = Queue.Synchronized(new Queue()); 
	/// <summary>
	/// Fractional values add up across frames; for example, 0.5 handles one item every second
	/// frame.
	/// </summary>
	public static float IMAGE_NUM_PER_FRAME = 1;
	/// <summary>
	/// Running budget; Update subtracts the whole number of items it allowed and keeps the
	/// fraction.
	/// </summary>
	private float frame_num = 0;
    private static GameObject sGameObject = null;
	
    private void OnDestroy()
    {
        if(gameObject == sGameObject)
        {
            sGameObject = null;
            Debug.Log("ImageCache Destroy");
        }
    }

    /// <summary>
    /// Creates the host object on demand so that Update runs and drains the queues.
    /// </summary>
    private static void ensureGameObject()
    {
        if(sGameObject == null)
        {
            sGameObject = new GameObject();
            sGameObject.AddComponent<ImageCache>();
            sGameObject.name = "ImageCache";
            Debug.Log("ImageCache Create");
        }
    }

    public static void get(GameObject go,string url, SetImage setImage) {
        get(go, url, setImage, null);
    }
    /// <summary>
    /// Returns at once on a null url; otherwise work starts on a later Update.
    /// </summary>
    public static void get(GameObject go, string url, SetImage setImage,object tag)
    {
        if (url == null || url.Length < 0)
        {
            return;
        }
        ensureGameObject();
        mURLQueue.Enqueue(new GetImgEntity(go, url, setImage, tag));
    }
    /// <summary>
    /// Runs on the main thread from Update. The URL key is Md5.md5 of the url. A pending load for
    /// the key absorbs the new callback; a live cached texture is returned synchronously; otherwise
    /// a callback queue is registered and a background load starts.
    /// </summary>
    private static void processGetImgEntity(GetImgEntity entity)
    {
        String urlKey = Md5.md5(entity.url);
        //check if request exist.
        if (mCallbackMap.ContainsKey(urlKey))
        {
            Queue callbacks = mCallbackMap[urlKey];
            if (callbacks != null)
            {
                callbacks.Enqueue(new CallbackMember(entity.setImage,entity.tag));
            }
            return;
        }
        // reloadTime 0 marks the first attempt; ImageEntity works out the cache file name.
        ImageCache.ImageEntity ie = new ImageCache.ImageEntity(entity.go,entity.url, urlKey,0);

        //check if in mem cache and use if not expired.
        WeakReference wk = null;
        mImageMemCache.TryGetValue(urlKey, out wk);
        if (wk != null)
        {
            if (wk.IsAlive && wk.Target != null)
            {
                entity.setImage((Texture2D)wk.Target,entity.tag);
                return;
            }
            else
            {
                // A collected texture's entry is dropped so the load below runs again.
                mImageMemCache.Remove(urlKey);
            }
        }
        //request not exist and no image in mem cache, add a queue anyway
        Queue queue = null;
        if (!mCallbackMap.TryGetValue(urlKey, out queue) || queue==null)
        {
            queue = Queue.Synchronized(new Queue());
            mCallbackMap.Add(urlKey, queue);
        }
        queue.Enqueue(new CallbackMember(entity.setImage, entity.tag));

        internalGet(ie);
    } 
    private static void internalGet(ImageEntity entity)
	{
        ThreadPool.QueueUserWorkItem(new WaitCallback(internalCallback), entity);
    } 
    /// <summary>
    /// Runs on a worker thread: the cached file is read first; on a miss, a url starting with "/"
    /// is read as an absolute file, otherwise the download runs up to 50 times until it returns
    /// bytes. The bytes, null included, are queued for Update.
    /// </summary>
    private static void internalCallback(object state)
    { 
        ImageEntity entity = (ImageEntity)state;
        byte[] bytes = getLocalTextureBytes(entity.fileName); 
        if (bytes == null || bytes.Length <= 0)  //not found in cached file process
        {
            if (entity.url.Trim().StartsWith("/"))
            {
                Debug.Log("LocalImage");
                bytes = getLocalTextureBytes(entity.url);
                Debug.Log("LocalImage2 "+(bytes != null ? bytes.Length : 0));
            }
            else
            {
                // Only a null result, which getRemoteTexture returns on any exception, causes
                // another try; there is no delay between tries.
                for (int k = 0; k < 50 && bytes == null; k++)
                {
                    bytes = getRemoteTexture(entity.url);
                }
                // A null result writes nothing, because saveTextureToDir returns early on null.
                saveTextureToDir(entity.fileName, bytes);
            }
        } 
        lock (mRemoteTextureQueue)
        {
            mRemoteTextureQueue.Enqueue(new QueueMember(entity.go,entity.url,entity.urlKey,entity.fileName, bytes,entity.reloadTime));
        }
    }

    private void Start()
    {
		// File names are appended to this root when reading, writing and deleting cache files.
		mPath =Util.getSystemExtraDir()+Constants.CACHE_PATH+Constants.CACHE_IMG;
    }
    /// <summary>
    /// Each frame handles up to times requests, then up to times results. For example, with
    /// IMAGE_NUM_PER_FRAME 2.5, the first frame has times 2 and keeps 0.5, and the next frame has
    /// 3.0, so times is 3.
    /// </summary>
    private void Update()
    {  
		frame_num += IMAGE_NUM_PER_FRAME;
		 
		if (frame_num < 1) return;
		int times = (int) (frame_num);
		 
		try
		{ 
			int i = 0;
		     while (mURLQueue.Count > 0)
			 {  
				ImageCache.GetImgEntity entity = mURLQueue.Dequeue() as ImageCache.GetImgEntity;
				if (entity != null)   
			    {
			        // A request whose object is gone or inactive is dropped without a callback;
			        // continue skips the counter, so it does not use up the budget.
			        if (entity.go == null || !entity.go.active) continue;
			         processGetImgEntity(entity);
			    } 
				if ((++i) >= times) break;
			}
		
		 	i = 0;
			bool mustDel = true;
		    while (mRemoteTextureQueue.Count > 0)
			 {  
				mustDel = true;
		        QueueMember entity;
		        lock (mRemoteTextureQueue)
		        {
		            entity = mRemoteTextureQueue.Dequeue();
		        }
				string urlKey = entity.key;
       
		        // A result for a vanished or inactive object removes its key, so the waiting
		        // callbacks are never called and a later request can start a new load.
		        if (entity == null || entity.go == null || !entity.go.active)
		        {
					mCallbackMap.Remove(urlKey);
		            continue;
		        }
		         
		        byte[] bytes = entity.data;
				
				 
		        try
		        {
		            // Null bytes mean nothing was found; the finally block still removes the key,
		            // so the waiting callbacks are not called.
		            if (bytes != null)
		            {  
		                // LoadImage replaces the size and format using the image data; 4x4 is only
		                // the starting size.
		                Texture2D tex = new Texture2D(4,4,TextureFormat.ARGB4444,false); 
		                tex.LoadImage(bytes); 
						 Queue callbacks = null;
					     mCallbackMap.TryGetValue(urlKey, out callbacks);
		                // A texture no wider than 8 pixels is treated as a bad image.
		                if (tex.width > 8 && tex.height > 0)
		                {
                            // Textures stay in this cache only while something else keeps a
                            // reference to them.
                            mImageMemCache.Add(entity.key, new WeakReference(tex));
							 
		                    processCallback(callbacks, tex);
		                }
		                else if (entity.reloadTime < 1)
		                {
                            // On the first bad image, the cached file is deleted and one new load
                            // with reloadTime 1 starts; keeping the key means waiting callers get
                            // that retry's result, and a second failure sends them null.
                            mustDel = false;
		                    deleteTextureFromDir(entity.fileName);
		                    internalGet(new ImageCache.ImageEntity(entity.go,entity.url, entity.key, entity.reloadTime + 1));
		                }
		                else
		                {
		                    processCallback(callbacks, null); 
		                }
		            }
		        }
		        catch (Exception e) {
					// An exception while decoding or during a callback drops that key's remaining
					// callbacks.
					mustDel = true;
		            Debug.Log("*x*x*x*x*x*x*x*x*x*x ImageCacheException2: "+e);
		        }
		        finally
		        {
		            if (mustDel)
		            {  
		                 mCallbackMap.Remove(urlKey);
		            }
		            
		        }

         		// Each handled result, including a failed one, uses one slot of the budget.
         		if ((++i) >= times) break;	
			}
			
		}
		finally {
			// Runs even after an exception, so the budget never piles up.
			frame_num -= times;
		}
    }

    /// <summary>
    /// Dequeues and calls as many callbacks as the queue held when the method started.
    /// </summary>
    private void processCallback(Queue callbacks, Texture2D texture)
    {
        if (callbacks != null)
        {
            for (int i = 0, n = callbacks.Count; i < n; i++)
            {
                CallbackMember cblist =(CallbackMember) callbacks.Dequeue();
                if (cblist != null )
                {
                    if (cblist.setImage != null)
                    {
                        cblist.setImage(texture,cblist.tag);
                    }
                }
    
            }
        }
    }

	/// <summary>
	/// Makes a blocking GET and copies the response into memory in 1024-byte chunks. Any exception
	/// returns null, which internalCallback treats as a reason to try again.
	/// </summary>
	private static byte[] getRemoteTexture(string url)
	{
	    try
        {
			Debug.Log("*x*x*x*x*x*x*x*x*x*x Begin Get Url "+url);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Credentials = CredentialCache.DefaultCredentials;
            using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
            int count = 1024;
            MemoryStream ms = new MemoryStream(count * 2);
            byte[] data = new byte[count];
            int r = 0;
            while ((r = stream.Read(data,0,count)) > 0)
            {
                ms.Write(data,0,r);
            }
            return ms.GetBuffer();
            }
        }
		catch (Exception)
        {
            return null;
        } 
	}
	
	/// <summary>
	/// A name starting with "/" is used as an absolute path; any other name is resolved under
	/// mPath. A missing or unreadable file returns null.
	/// </summary>
	private static byte[] getLocalTextureBytes(string fileName)
	{
		try
         {
            string file = mPath + fileName;
            if (fileName.Trim().StartsWith("/")) {
                file = fileName;
            }
            if (File.Exists(file))
            {
                byte[] bytes = File.ReadAllBytes(file); 
                return bytes;
            }
            Debug.Log("*x*x*x*x*x*x*x*x*x*x Miss "+fileName); 
            return null;

        }
        catch (Exception e)
        {
            Debug.Log("*x*x*x*x*x*x*x*x*x*x ImageCacheException355: " + e.Message);
        }
        return null;
    }
    /// <summary>
    /// Ignores null or empty names and any I/O error.
    /// </summary>
    private static void deleteTextureFromDir(String fileName)
    {
        if (fileName != null && (fileName.Length > 0))
        {
            try
            {
                File.Delete(mPath + fileName);
            }
            catch (Exception)
            {  
            }
        }
    }
    /// <summary>
    /// Creates the directory on the first write; errors are swallowed, so a failed save only means
    /// the image is fetched again next time.
    /// </summary>
    private static void saveTextureToDir(String fileName, byte[] data)
    {
		try
        {
            if (data == null)
            {
                return;
            }
            if (!Directory.Exists(mPath))
            {
                Directory.CreateDirectory(mPath);
            }
            string file = mPath + fileName;
           
            File.WriteAllBytes(file, data);
        }
        catch (Exception)
        {  
		}
    }


    /// <summary>
    /// One load attempt. The file name is the url itself when it starts with Img91; it comes from
    /// AssetManager.getFileName when the url contains any of three listed substrings; otherwise it
    /// is the key plus an extension.
    /// </summary>
    public class ImageEntity
    {
        public GameObject go = null;
        public string url;
        public string urlKey;
        public string fileName;
        public int reloadTime;
        public ImageEntity(GameObject go,String url, String urlKey, int reloadTime)
        {
            this.go = go;
            this.url = url;
            this.urlKey = urlKey;
            if (url.Trim().StartsWith(Img91))
            {
                fileName = url;
            } 
            else if ( url.Trim().Contains("weltelix") ||  url.Trim().Contains("brivezo") || url.Trim().Contains("manager"))
            {
                fileName = AssetManager.getFileName(url);
            }
            else
            {
                fileName = urlKey + getFileExt(url);
            }   
            this.reloadTime = reloadTime;
        }

        /// <summary>
        /// Matches the end of the url without regard to case, so "a/B.JPG" gives ".jpg"; a query
        /// string or an unlisted type falls back to ".png".
        /// </summary>
        private string getFileExt(string urlStr)
        {
            string lowerCase = urlStr.Trim().ToLower();
            if (lowerCase.EndsWith(".jpg"))
            {
                return ".jpg";
            }
            else if (lowerCase.EndsWith(".jpeg"))
            {
                return ".jpeg";
            }
            else if (lowerCase.EndsWith(".gif"))
            {
                return ".gif";
            }
            else if (lowerCase.EndsWith(".bmp"))
            {
                return ".bmp";
            }
            else if (lowerCase.EndsWith(".ico"))
            {
                return ".ico";
            }
            else if (lowerCase.EndsWith(".tiff"))
            {
                return ".tiff";
            }
            return ".png";
        }
    }


    /// <summary>
    /// One caller's callback and tag waiting in a key's queue.
    /// </summary>
    public class CallbackMember
    {
        public SetImage setImage;
        public object tag;
        public CallbackMember(SetImage setImage,object tag)
        {
            this.setImage = setImage;
            this.tag = tag;
        }
    }
     
    /// <summary>
    /// Carries a worker's result to Update; data is null when nothing loaded, and reloadTime
    /// decides whether a bad image gets one more attempt.
    /// </summary>
    public class QueueMember
    {
        public GameObject go;
        public string url;
        public string key;
        public string fileName;
        public byte[] data ;
        public int reloadTime;
        public QueueMember(GameObject go,String url, String key, String fileName, byte[] data, int loadTime)
        {
            this.go = go;
            this.url = url;
            this.key = key;
            this.fileName = fileName;
            this.data = data;
            this.reloadTime = loadTime;
        }
    }

     
    /// <summary>
    /// One get call waiting in mURLQueue until Update processes it.
    /// </summary>
    public class GetImgEntity
    {
        public  GameObject go;
        public string url;
        public SetImage setImage;
        public object tag;
        public GetImgEntity(GameObject go,String url,SetImage setImage,object tag)
        {
            this.go =go;
            this.url = url;
            this.setImage = setImage;
            this.tag = tag;
        }
    }
     
}
