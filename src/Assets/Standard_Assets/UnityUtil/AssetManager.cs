/*
 * Downloads archive files on thread-pool workers and unpacks each into its target directory, while
 * the main thread reports progress and results. downloadAsset creates a Downloader, registers it
 * in a synchronized list, calls onStart and queues the worker. The worker fetches each URL in
 * turn, saves and decompresses it, and sets mStatus. Update on every tenth frame reads mStatus,
 * forwards progress, and fires the success or failure callback once before dropping the
 * downloader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;
using UnityEngine;
using Ionic.Zlib;

public class AssetManager : MonoBehaviour
{
    public delegate void Callback();

    public delegate void ProgressLoading(long total, long current);

    public delegate void Decompresser(string sourceFile, string dirPath);

	private static ArrayList mDownloaderList = ArrayList.Synchronized(new ArrayList());

	/// <summary>
	/// Runs only when frameCount is a multiple of 10: frames 20 and 30 poll, 21 to 29 return at
	/// once. Finished downloaders are gathered first and removed after the loop, so the list is not
	/// changed while it is indexed.
	/// </summary>
	void Update()
    {
        if (Time.frameCount%10 != 0)
            return;

        int count = mDownloaderList.Count;
        ArrayList needRemovedItems = new ArrayList();
        
        for (int i=0; i<count; i++)
        {
            Downloader d = mDownloaderList[i] as Downloader;
            if (d == null) continue;
            
            switch (d.mStatus)
            {
                case Downloader.STATUS_PRE_START:
                    break;

                case Downloader.STATUS_STARTED:
                {
                        try
                        {
                            if (d.mProgressLoading != null)
                            {
                                d.mProgressLoading(d.mTotalProgress, d.mCurrentProgress);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }
                    }
                    break;

                case Downloader.STATUS_SUCCESS:
                    {
                        try
                        {
                            if (d.mOnSuccess != null)
                            {
                                d.mOnSuccess();
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }
                        finally
                        {
                            needRemovedItems.Add(d);
                        }
                        break;
                    }

                case Downloader.STATUS_FAILURE:
                    {
                        try
                        {
                            if (d.mOnFailure != null)
                            {
                                d.mOnFailure();
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e);
                        }
                        finally
                        {
                            needRemovedItems.Add(d);
                        }
                        break;
                    }

                default:
                    break;
            }
        }

        foreach (Downloader item in needRemovedItems)
        {
            mDownloaderList.Remove(item);
        }

        needRemovedItems.Clear();
    }

    public class Downloader
    {
        /// <summary>
        /// mUrl and mPath are parallel: file i is saved to and unpacked in mPath[i].
        /// </summary>
        public string[] mUrl;
        public string[] mPath;
        public Callback mOnStart;
        public Callback mOnSuccess;
        public Callback mOnFailure;
        public ProgressLoading mProgressLoading;
        public Decompresser mDecompresser;

        /// <summary>
        /// mTotalProgress is taken as the caller gives it; mCurrentProgress is the byte count
        /// across all files so far, counted only when a progress callback exists.
        /// </summary>
        public long mTotalProgress;
        public long mCurrentProgress;

        /// <summary>
        /// Set by the worker thread and read by Update: -1 before the worker starts, 0 while
        /// running, 1 or 2 at the end.
        /// </summary>
        public int mStatus = STATUS_PRE_START;
        public const int STATUS_PRE_START = -1;
        public const int STATUS_STARTED = 0;
        public const int STATUS_SUCCESS = 1;
        public const int STATUS_FAILURE = 2;

        public Downloader(string[] url, string[] path, long totalProgress, Decompresser decompresser,
        				Callback onStart, ProgressLoading loading, Callback onSuccess, Callback onFailure)
        {
            this.mUrl = url;
            this.mPath = path;
            this.mOnStart = onStart;
            this.mOnSuccess = onSuccess;
            this.mOnFailure = onFailure;
            this.mDecompresser = decompresser;
            this.mProgressLoading = loading;
            this.mTotalProgress = totalProgress;
        }

        /// <summary>
        /// Runs on a pool thread and handles the URLs one after another. Any exception, such as a
        /// failed request or an mPath shorter than mUrl, is logged and sets the failure status,
        /// leaving the remaining files undone; success is set only after the last file is unpacked.
        /// </summary>
        public void downloadAsset(System.Object state)
        {
            try
            {
                mStatus = STATUS_STARTED;
				for (int i=0, urlCount=mUrl.Length; i < urlCount; i++)
				{
	                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(mUrl[i]);
	                webRequest.Credentials = CredentialCache.DefaultCredentials;
	
	                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
	                using (Stream stream = webResponse.GetResponseStream())
	                {
	                int bufferSize = 1024;
	                string file = string.Empty;
	
	                using (MemoryStream memoryStream = new MemoryStream(bufferSize * 2))
	                {
	                    byte[] buffer = new byte[bufferSize];
	                    int count = 0;
	                    while ((count = stream.Read(buffer, 0, bufferSize)) > 0)
	                    {
	                        memoryStream.Write(buffer, 0, count);
	                        if (mProgressLoading != null)
	                        {
	                           mCurrentProgress += count;
	                        }
	                    }
	
	                    // Each file lands in mPath[i] under the last segment of its URL.
	                    file = saveTextureToDir(mPath[i], getFileName(mUrl[i]), memoryStream.ToArray());
	                }
	
	                if (mDecompresser != null)
	                {
	                    // A caller-supplied decompresser replaces the default GZip unpacking.
	                    mDecompresser(file, mPath[i]);
	                }
	                else
	                {
	                    GZipUtil.Decompress(file, mPath[i], null);
	                }
	                }
                }
                mStatus = STATUS_SUCCESS;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                mStatus = STATUS_FAILURE;
            }
        }
    }

	/// <summary>
	/// onStart runs synchronously on the calling thread before the worker is queued.
	/// </summary>
	public static void downloadAsset(string [] url, string[] path, long totalProgress, Decompresser decompresser, Callback onStart, ProgressLoading loading, Callback onSuccess, Callback onFailure)
	{
        Downloader downloader = new Downloader(url, path, totalProgress, decompresser, onStart, loading, onSuccess, onFailure);
        mDownloaderList.Add(downloader);

        if (onStart != null)
        {
            onStart();
        }

        ThreadPool.QueueUserWorkItem(new WaitCallback(downloader.downloadAsset));
    }

    /// <summary>
    /// Deletes the whole target directory recursively before writing, so anything already in path
    /// is lost; path is joined by plain concatenation and needs a trailing separator. Returns the
    /// file path, or null on null data or an IO error.
    /// </summary>
    private static string saveTextureToDir(string path, string fileName, byte[] data)
    {
        try
        {
            if (data == null)
            {
                return null;
            }

            //先把直接目录删除
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            //创建目录
            Directory.CreateDirectory(path);
            //创建文件
            string file = path + fileName;
            File.WriteAllBytes(file, data);
            return file;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return null;
        }
    }

    public static string getFileName(string url)
    {
        string[] str = url.Split('/');
        int len = str.Length;

        return str[len - 1];
    }
}
