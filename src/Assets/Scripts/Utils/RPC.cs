/*
 * Sends HTTP POST requests asynchronously and hands every outcome back to Unity code through a
 * shared queue. A request call first makes sure a hidden "RPC" GameObject carrying this component
 * exists, then builds an RPCTaskImpl whose constructor starts the request at once. Background
 * network callbacks never call user code directly; they push QueueItem records onto one
 * synchronized static queue. Update drains that queue every frame and dispatches start, success,
 * failure or cancel callbacks, so callbacks run wherever ProcessQueue is called. Slow or failed
 * responses also trigger a network check that runs at most once a minute.
 */
using JsonFx.Json; // json
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine; // Debug

/// <summary>
/// 现在封装的异步消息接口，不考虑弱网的情况
/// </summary>
public class RPC : MonoBehaviour
{
	/// <summary>
	/// When true, each QueueItem is logged as it is created, which for success and failure happens
	/// on the network callback thread rather than in Update.
	/// </summary>
	public static bool LOG = true;
	/// <summary>
	/// 服务器API地址（设置）
	/// </summary>
	public static string API_URL = "https://www.clawgame.example/api/";
    /// <summary>
    /// 网络不稳定的阈值为10秒
    /// </summary>
    public static long shresholdNetwordBad = 10 * 1000;
	/// <summary>
	/// 网络状况不好的回调
	/// </summary>
	public static OnNetworkBad onNetworkBad;
    /// <summary>
    /// Time in milliseconds of the last network check; it starts at 0, so the first call passes as
    /// long as the clock reads more than 60 000.
    /// </summary>
    private static long mLastCallOnNetworkBad = 0;

	/// <summary>
	/// 网络状况不好的时候调用的方法
	/// </summary>
	public static void callOnNetworkBad()
	{
		long curr = TimeUtil.currentTimeMillis();
        // Skips the check unless a handler is registered and at least 60 s have passed, e.g. last
        // at 100 000 and now 150 000 gives 50 000 < 60 000, so nothing happens.
        if (RPC.onNetworkBad == null || curr - mLastCallOnNetworkBad < 60 * 1000) {
			return;
		}
        // The timestamp is stored before the check runs, so further calls inside the next minute
        // are skipped.
        mLastCallOnNetworkBad = curr;
        Platform.App.checkNetWork();
	}

    void Update()
    {
        // Without this per-frame drain no queued callback would ever run, which is why every
        // request first ensures this component exists.
        RPCTaskImpl.ProcessQueue();
    }
	
	void  OnDestroy()
	{
		// Clears the static reference only for the registered instance, so destroying a stray
		// duplicate does not drop the live one; the next request recreates the object if needed.
		if (gameObject == sGameObject) {
			sGameObject = null;
			Debug.Log("RPC Destroy");
		}
	}

	private static GameObject sGameObject;
	/// <summary>
	/// Creates the dispatcher object lazily on the first request and again after it has been
	/// destroyed.
	/// </summary>
	private static void ensureGameObject()
	{
		if (sGameObject == null) {
			sGameObject = new GameObject();
			sGameObject.AddComponent<RPC>();
			sGameObject.name = "RPC";
			Debug.Log("RPC Create");
		}
	}

	public static RPCTask request(string service, string api, Dictionary<string, string> paramsDic, Callback cb) {
		ensureGameObject();
        // Default form request to the game server: the session cookie is sent and CryptType.NONE
        // is passed.
        return new RPCTaskImpl(service, api, paramsDic, true, RPC.CryptType.NONE, cb);
	}
    
    public static RPCTask request(string service, string api, Dictionary<string, string> paramsDic, int cryptType, Callback cb) {
        ensureGameObject();
        return new RPCTaskImpl(service, api, paramsDic, true ,cryptType, cb);
    }

    public static RPCTask request(string url, string contentType, string param, Callback cb)
    {
        ensureGameObject();
        // Raw request: the caller supplies the full URL, content type and body; no session cookie
        // or Accept-Encoding header is added.
        return new RPCTaskImpl(url, contentType, param, cb);
    }

	/// <summary>
	/// 消息接口
	/// </summary>
	public interface RPCTask
	{
		/// <summary>
		/// Returns true when an abort was issued; see RPCTaskImpl.cancel for the queued result.
		/// </summary>
		bool cancel(bool mayInterruptIfRunning);
	}

    public delegate void OnStart();
    /// <summary>
    /// Receives the decoded response body and the response headers.
    /// </summary>
    public delegate void OnSuccess(string res, WebHeaderCollection headers);
    public delegate void OnFailure(string msg);
    public delegate void OnCancelled();
	public delegate void OnNetworkBad();
    
    /// <summary>
    /// 网络请求回调类
    /// </summary>
    public class Callback
    {
        public OnStart mOnStart;
        public OnSuccess mOnSuccess;
        public OnFailure mOnFailure;
	    public OnCancelled mOnCancelled;
        
        /// <summary>
        /// Any handler left null is skipped at dispatch time, so callers set only the events they
        /// need.
        /// </summary>
        public Callback(OnStart onStart, OnSuccess onSuccess, OnFailure onFailure, OnCancelled onCancelled = null)
        {
            this.mOnStart = onStart;
            this.mOnSuccess = onSuccess;
            this.mOnFailure = onFailure;
		    this.mOnCancelled = onCancelled;
        }

        public Callback(OnSuccess onSuccess)
        {
            this.mOnStart = null;
            this.mOnSuccess = onSuccess;
            this.mOnFailure = null;
            this.mOnCancelled = null;
        }

        public Callback(OnSuccess onSuccess, OnFailure onFailure)
        {
            this.mOnStart = null;
            this.mOnSuccess = onSuccess;
            this.mOnFailure = onFailure;
            this.mOnCancelled = null;
        }

        /// <summary>
        /// Chains to the main constructor, which leaves failure and cancel null.
        /// </summary>
        public Callback(OnStart onStart, OnSuccess onSuccess) : this(onStart, onSuccess, null)
        {
        }
    }

    /// <summary>
    /// Plain int constants instead of an enum, so the value can be passed through the int cryptType
    /// overload.
    /// </summary>
    public class CryptType
    {
        public const int NONE = 0;
        public const int SESSION_SECRET = 1;
        public const int COMMON_SECRET = 2;
    }
    
    #region Impl
    /// <summary>
    /// 消息接口实现
    /// </summary>
	public class RPCTaskImpl : RPCTask
	{
        private Callback mCb;
        private string mUrl;
        private string mParam;
        private bool mUseCookie;
        private long mStartTime;
        private HttpWebRequest mHttpWebRequest;
        /// <summary>
        /// Volatile because cancel sets it on the caller's thread while the network callbacks read
        /// it on another thread.
        /// </summary>
        private volatile bool mCancelled;

		/// <summary>
		/// One queue shared by all requests; it is wrapped as synchronized because background
		/// callbacks enqueue while ProcessQueue dequeues.
		/// </summary>
		private static Queue mResponseQueue = Queue.Synchronized(new Queue());
                
        /// <summary>
        /// 发给自己服务器的请求
        /// </summary>
        /// <param name="service">Service.</param>
        /// <param name="api">Api.</param>
        /// <param name="paramsDic">Parameters dic.</param>
        /// <param name="cb">Cb.</param>
        public RPCTaskImpl(string service, string api, Dictionary<string, string> paramsDic, bool useCookie, int cryptType, Callback cb)
        {
            this.mCb = cb;
            this.mUseCookie = useCookie;
            // Builds the body as key=value pairs joined by "&", appended as given; {a:1, b:x}
            // yields "a=1&b=x". A null or empty dictionary gives an empty body with ContentLength
            // 0.
            StringBuilder param = new StringBuilder();
            if (paramsDic != null) {
                foreach (KeyValuePair<string, string> pair in paramsDic) {
                    if (param.Length > 0) {
                        param.Append("&");
                    }
                    param.Append(pair.Key).Append("=").Append(pair.Value);
                }
            }
            this.mParam = param.ToString();
            byte[] paramsBytes = new UTF8Encoding().GetBytes(this.mParam);

            // The api value "thirdUrl" means service already holds a full URL; otherwise service
            // "user" and api "info" become API_URL + "user/info".
            if (api != null && api == "thirdUrl")
            {
                this.mUrl = service;
            }
            else
            {
                this.mUrl = RPC.API_URL + service + "/" + api;
            }

            // A malformed URL throws here, outside the try below, so the exception reaches the
            // caller of request and no queue item is created.
            Uri uri = new Uri(this.mUrl);
            this.mHttpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            this.mHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
            this.mHttpWebRequest.Method = "POST";
            // Timeout covers getting the response (60 s); ReadWriteTimeout covers each stream read
            // or write (30 s).
            this.mHttpWebRequest.Timeout = 60 * 1000;
            this.mHttpWebRequest.ReadWriteTimeout = 30 * 1000;
            this.mHttpWebRequest.AllowAutoRedirect = true;
            this.mHttpWebRequest.ContentLength = paramsBytes.Length;
            // A fresh container per request, so response cookies are not kept between requests;
            // the session travels in the explicit Cookie header below.
            this.mHttpWebRequest.CookieContainer = new CookieContainer();
            // Asks for compressed responses, which the response callback decompresses based on
            // Content-Encoding.
            this.mHttpWebRequest.Headers ["Accept-Encoding"] = "gzip, deflate";

            string cookie = LoginControl.loadCookie();
            // The session cookie is attached only for own-server calls with cookies enabled and a
            // non-empty stored value.
            if (this.mUseCookie && api != "thirdUrl" && cookie != null && cookie.Length > 0) {
                this.mHttpWebRequest.Headers["Cookie"] = "JSESSIONID=" + cookie;
            }

            // START is queued before the request begins, and the queue is FIFO, so OnStart always
            // dispatches before this request's outcome.
            mResponseQueue.Enqueue(QueueItem.CreateOnStart(this.mCb, this.mUrl, this.mParam, this.mHttpWebRequest.Headers));
            this.mStartTime = TimeUtil.currentTimeMillis();
            try {
                // Two chained async steps: the first writes the body into the request stream, then
                // begins reading the response; AsyncState carries the request passed as the second
                // argument.
                this.mHttpWebRequest.BeginGetRequestStream(delegate(IAsyncResult res) {
                    try {
                        HttpWebRequest request = (HttpWebRequest)res.AsyncState;
                        Stream requestStream = request.EndGetRequestStream(res);
                        requestStream.Write(paramsBytes, 0, paramsBytes.Length);
                        requestStream.Close();
                        request.BeginGetResponse(delegate(IAsyncResult aRes) {
                            try {
                                HttpWebRequest rreq = (HttpWebRequest)aRes.AsyncState;
                                HttpWebResponse resp = (HttpWebResponse)rreq.EndGetResponse(aRes);
                                // In .NET most error statuses make EndGetResponse throw a
                                // WebException, so they usually arrive in the catch below with the
                                // exception message instead.
                                if (resp.StatusCode != HttpStatusCode.OK) {
                                    mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, "Http Error Code: " + resp.StatusCode, TimeUtil.currentTimeMillis() - this.mStartTime));
                                } else {
                                    Stream responseStream = resp.GetResponseStream();
                                    // Matching is case-insensitive and checks gzip first; any
                                    // other encoding is read as is.
                                    if (resp.ContentEncoding.ToLower().Contains("gzip")) {
                                        responseStream = new Ionic.Zlib.GZipStream(responseStream, Ionic.Zlib.CompressionMode.Decompress);
                                    } else if (resp.ContentEncoding.ToLower().Contains("deflate")) {
                                        responseStream = new Ionic.Zlib.DeflateStream(responseStream, Ionic.Zlib.CompressionMode.Decompress);
                                    }
                                    StreamReader reader = new StreamReader(responseStream, Encoding.GetEncoding("UTF-8"));
                                    string res2 = reader.ReadToEnd();
                                    reader.Close();
                                    // The elapsed time decides whether the success is also
                                    // reported as slow network.
                                    mResponseQueue.Enqueue(QueueItem.CreateOnSuccess(this.mCb, this.mUrl, this.mParam, res2, resp.Headers, Util.getCurrentTimeInMilliseconds() - this.mStartTime));
                                }
                            } catch (Exception e) {
                                Debug.Log(e);
                                // After cancel, Abort makes the pending End call throw; the check
                                // drops that failure because cancel has already queued CANCELLED.
                                if (!this.mCancelled) { mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime)); }
                            }
                            return;
                        }, request);
                    } catch (Exception e) {
                        Debug.Log(e);
                        if (!this.mCancelled) { mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime)); }
                    }
                    return;
                }, this.mHttpWebRequest);
            } catch (Exception e) {
                Debug.Log(e);
                // Reached only if starting the async write throws synchronously; the constructor
                // has not returned yet, so no cancel can have happened.
                mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime));
            }
        }

		/// <summary>
        /// 第三方请求，不做加密，解密
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="contentType">Content type.</param>
		/// <param name="param">Parameters.</param>
		/// <param name="cb">Cb.</param>
        public RPCTaskImpl(string url, string contentType, string param, Callback cb)
        {
            this.mCb = cb;
            this.mUrl = url;
            this.mParam = param;
            // A null param throws here, before any START item is queued, and the exception goes to
            // the caller.
            byte[] paramsBytes = new UTF8Encoding().GetBytes(this.mParam);

            Uri uri = new Uri(this.mUrl);
            this.mHttpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            this.mHttpWebRequest.ContentType = contentType;
            this.mHttpWebRequest.Method = "POST";
            this.mHttpWebRequest.Timeout = 60 * 1000;
            this.mHttpWebRequest.ReadWriteTimeout = 30 * 1000;
            this.mHttpWebRequest.AllowAutoRedirect = true;
            this.mHttpWebRequest.ContentLength = paramsBytes.Length;
            this.mHttpWebRequest.CookieContainer = new CookieContainer();
            // Same START-then-async flow as the form constructor, but with the caller's content
            // type and no cookie or Accept-Encoding header.
            mResponseQueue.Enqueue(QueueItem.CreateOnStart(this.mCb, this.mUrl, this.mParam, this.mHttpWebRequest.Headers));
            this.mStartTime = TimeUtil.currentTimeMillis();
            
            try {
                this.mHttpWebRequest.BeginGetRequestStream(delegate(IAsyncResult res) {
                    try {
                        HttpWebRequest request = (HttpWebRequest)res.AsyncState;
                        Stream requestStream = request.EndGetRequestStream(res);
                        requestStream.Write(paramsBytes, 0, paramsBytes.Length);
                        requestStream.Close();
                        
                        request.BeginGetResponse(delegate(IAsyncResult aRes) {
                            try {
                                HttpWebRequest rreq = (HttpWebRequest)aRes.AsyncState;
                                HttpWebResponse resp = (HttpWebResponse)rreq.EndGetResponse(aRes);
                                if (resp.StatusCode != HttpStatusCode.OK) {
                                    mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, "Http Error Code: " + resp.StatusCode, TimeUtil.currentTimeMillis() - this.mStartTime));
                                } else {
                                    Stream responseStream = resp.GetResponseStream();
                                    // Decompression still applies if the third-party server
                                    // compresses on its own.
                                    if (resp.ContentEncoding.ToLower().Contains("gzip")) {
                                        responseStream = new Ionic.Zlib.GZipStream(responseStream, Ionic.Zlib.CompressionMode.Decompress);
                                    } else if (resp.ContentEncoding.ToLower().Contains("deflate")) {
                                        responseStream = new Ionic.Zlib.DeflateStream(responseStream, Ionic.Zlib.CompressionMode.Decompress);
                                    }
                                    StreamReader reader = new StreamReader(responseStream, Encoding.GetEncoding("UTF-8"));
                                    string res2 = reader.ReadToEnd();
                                    reader.Close();
                                   mResponseQueue.Enqueue(QueueItem.CreateOnSuccess(this.mCb, this.mUrl, this.mParam, res2, resp.Headers, Util.getCurrentTimeInMilliseconds() - this.mStartTime));
                                }
                            } catch (Exception e) {
                                Debug.Log(e);
                                // A cancelled request's abort error is suppressed here as in the
                                // other constructor.
                                if (!this.mCancelled) { mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime)); }
                            }
                        }, request);
                    } catch (Exception e) {
                        Debug.Log(e);
                        if (!this.mCancelled) { mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime)); }
                    }
                    return;
                }, this.mHttpWebRequest);
                
            } catch (Exception e) {
                Debug.Log(e);
                mResponseQueue.Enqueue(QueueItem.CreateOnFailure(this.mCb, this.mUrl, this.mParam, e.Message, Util.getCurrentTimeInMilliseconds() - this.mStartTime));
            }
        }

		/// <summary>
		/// Each call aborts the request and queues another CANCELLED item, so calling it twice, or
		/// after a result was already queued, lets both callbacks run.
		/// </summary>
		public bool cancel(bool mayInterruptIfRunning)
		{
			if (this.mHttpWebRequest == null) {
				return false;
			}
			this.mCancelled = true;
			this.mHttpWebRequest.Abort();
            // Queued directly rather than from the aborted callback, so OnCancelled is delivered
            // even if the network callback never fires.
            mResponseQueue.Enqueue(QueueItem.CreateOnCancelled(this.mCb, this.mUrl, this.mParam, Util.getCurrentTimeInMilliseconds() - this.mStartTime));
			return true;
		}

		public static void ProcessQueue()
		{
			// Keeps dequeuing until empty, so items added by another thread during the loop are
			// handled in the same frame.
			while (mResponseQueue.Count > 0) {
				QueueItem item = (QueueItem)mResponseQueue.Dequeue();
				if (item == null) {
					continue;
				}
				item.Process();
			}
		}
	}
    private enum Status
    {
        START,
        SUCCESS,
        FAILURE,
        CANCELLED
    }
    
    /// <summary>
    /// One event record carrying everything needed to invoke a Callback later on the dispatching
    /// thread.
    /// </summary>
    private class QueueItem
    {
        /// <summary>
        /// Characters trimmed from the end of the header log so that it does not end with a blank
        /// line.
        /// </summary>
        private static char[] HEADER_END = "\r\n".ToCharArray();
        public Status status;
        public string url;
        public string param;
        public string result;
        public WebHeaderCollection headers;
        public string error;
        public Callback cb;
        /// <summary>
        /// Set for every failure and for a success slower than the threshold; it makes dispatch run
        /// the rate-limited network check.
        /// </summary>
        public bool networkBad;
        
        public void OnStart()
        {
            // Each handler swallows and logs its own exception so that one faulty callback cannot
            // stop ProcessQueue from draining the rest.
            if (this.cb == null || this.cb.mOnStart == null) {
                return;
            }
            try {
                this.cb.mOnStart();
            } catch (Exception e) {
				Debug.Log(e);
            }
        }

        public void OnSuccess()
        {
            // The network check runs before the null check, so it happens even when the caller
            // supplied no callbacks.
            if (this.networkBad) {
                RPC.callOnNetworkBad();
            }
            if (this.cb == null || this.cb.mOnSuccess == null) {
                return;
            }
			try {
				// A body reporting code 4 never reaches the caller's success handler; a device
				// login is started instead and this request's callback is not called again.
				if (this.isLogin(this.result)) {
                    this.cb.mOnSuccess(this.result, this.headers);
				}
				else {
					LoginControl.login(Platform.App.getDeviceId(), string.Empty, Constants.Binding.TYPE_MAC, null, null, null);
				}
            } catch (Exception e) {
				Debug.Log(e);
            }
        }

		/// <summary>
		/// Returns false only when the body parses as a Result whose code is 4; a non-JSON body, a
		/// failed parse or a null result all count as logged in.
		/// </summary>
		private bool isLogin(string res)
		{
			try {
				Result result = JsonUtil.DeserializeObject<Result>(res);
				if (result != null) {
					if (result.code == 4) {
						return false;
					}
				}
			} catch(Exception) {
			}
			return true;
		}

        public void OnFailure()
        {
            // Because every failure item has networkBad set, each failure asks for a network
            // check, limited by the 60 s window.
            if (this.networkBad) {
                RPC.callOnNetworkBad();
            }
            if (this.cb == null || this.cb.mOnFailure == null) {
                return;
            }
			try {
				this.cb.mOnFailure(this.error);
            } catch (Exception e) {
                Debug.Log(e);
            }
        }

        public void OnCancelled()
        {
            if (this.cb == null || this.cb.mOnCancelled == null) {
                return;
            }
			try {
                this.cb.mOnCancelled();
            } catch (Exception e) {
				Debug.Log(e);
            }
        }

        public void Process()
        {
            // Maps the recorded status to its handler; a status outside the four cases does
            // nothing.
            switch (this.status) {
                case Status.START:
                    this.OnStart();
                    break;
                case Status.SUCCESS:
                    this.OnSuccess();
                    break;
                case Status.FAILURE:
                    this.OnFailure();
                    break;
                case Status.CANCELLED:
                    this.OnCancelled();
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Returns an empty string for a null or empty body so the log line gets no "param:"
        /// section.
        /// </summary>
        private static string addParam(string param)
        {
            if (param == null || param.Length <= 0) {
                return string.Empty;
            }
            string str = "\nparam:" + param;
            return str;
        }

        /// <summary>
        /// Writes one "key: value" pair per line with Cookie and Set-Cookie values masked, e.g.
        /// "Cookie: ***\r\nHost: h" after the trailing CR/LF is trimmed.
        /// </summary>
        private static string addHeaders(WebHeaderCollection headers)
        {
            if (headers == null || headers.Count <= 0) {
                return string.Empty;
            }
            StringBuilder str = new StringBuilder("\nheaders:");
            foreach (string key in headers.AllKeys) {
                bool secret = string.Equals(key, "Cookie", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(key, "Set-Cookie", StringComparison.OrdinalIgnoreCase);
                str.Append(key).Append(": ").Append(secret ? "***" : headers[key]).Append("\r\n");
            }
            return str.ToString().TrimEnd(HEADER_END);
        }

        /// <summary>
        /// Request headers are logged here, at start, so the outgoing Cookie header shows only
        /// masked.
        /// </summary>
        public static QueueItem CreateOnStart(Callback cb, string url, string param, WebHeaderCollection headers = null)
        {
            QueueItem item = new QueueItem();
            item.status = Status.START;
            item.cb = cb;
            item.url = url;
            item.param = param;
            if (RPC.LOG) {
                Debug.Log("RPC:OnStart:" + url + addParam(param) + addHeaders(headers));
            }
            return item;
        }

        /// <summary>
        /// Runs on the network thread; used above shresholdNetwordBad marks the item, e.g. 12 000
        /// ms sets networkBad while exactly 10 000 does not.
        /// </summary>
        public static QueueItem CreateOnSuccess(Callback cb, string url, string param, string result, WebHeaderCollection headers, long used)
        {
            QueueItem item = new QueueItem();
            item.status = Status.SUCCESS;
            item.cb = cb;
            item.url = url;
            item.param = param;
            item.result = result;
            item.headers = headers;
            if (used > RPC.shresholdNetwordBad) {
                item.networkBad = true;
            }
            if (RPC.LOG) {
                Debug.Log("RPC:OnSuccess:" + url + addParam(param) + addHeaders(headers) + "\nused:" + used + "ms\nresult:" + result);
            }
            return item;
        }

        /// <summary>
        /// Failures always set networkBad, whatever their cause or elapsed time.
        /// </summary>
        public static QueueItem CreateOnFailure(Callback cb, string url, string param, string error, long used)
        {
            QueueItem item = new QueueItem();
            item.status = Status.FAILURE;
            item.cb = cb;
            item.url = url;
            item.param = param;
            item.error = error;
            item.networkBad = true;
            if (RPC.LOG) {
                Debug.Log("RPC:OnFailure:" + url + addParam(param) + "\nused:" + used + "ms\nerror:" + error);
            }
            return item;
        }

        /// <summary>
        /// Cancellation is not treated as a network problem, so networkBad stays false.
        /// </summary>
        public static QueueItem CreateOnCancelled(Callback cb, string url, string param, long used)
        {
            QueueItem item = new QueueItem();
            item.status = Status.CANCELLED;
            item.cb = cb;
            item.url = url;
            item.param = param;
            if (RPC.LOG) {
                Debug.Log("RPC:OnCancelled:" + url + addParam(param) + "\nused:" + used + "ms");
            }
            return item;
        }
    }
    #endregion Impl
}
