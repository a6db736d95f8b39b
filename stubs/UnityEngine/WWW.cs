// Stand-in for Unity's WWW (a real HTTP GET on a background thread), AssetBundle and Caching (blank placeholders) (UnityEngine)
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly string mUrl;
		volatile bool mDone;
		byte[] mBytes;
		string mError;
		AssetBundle mBundle;

		public WWW(string url)
		{
			mUrl = url;
			Task.Run(Fetch);
		}

		void Fetch()
		{
			try
			{
				Uri uri = new Uri(mUrl);
				if (uri.IsFile) mBytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage r = http.GetAsync(uri).Result)
					{
						mBytes = r.Content.ReadAsByteArrayAsync().Result;
						if (!r.IsSuccessStatusCode) mError = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { mError = (e.InnerException ?? e).Message; mBytes = new byte[0]; }
			mDone = true;
		}

		/// <summary>
		/// The version argument is ignored and nothing is cached, unlike Unity, which keeps
		/// downloads by version; every call fetches again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get { return mUrl; } }
		public bool isDone { get { return mDone; } }
		/// <summary>
		/// Progress jumps from 0 to 1 with no partial values.
		/// </summary>
		public float progress { get { return mDone ? 1f : 0f; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }
		public string text { get { return mDone ? System.Text.Encoding.UTF8.GetString(mBytes) : ""; } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8, TextureFormat.ARGB4444, false);
				t.name = Path.GetFileNameWithoutExtension(new Uri(mUrl).AbsolutePath);
				t.LoadImage(bytes);
				return t;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || mError != null) return null;
				return mBundle ?? (mBundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(mUrl).AbsolutePath)));
			}
		}
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		GameObject mMain;
		internal AssetBundle(string name) { this.name = name; }
		// the bundle's model: a placeholder prefab named like the bundle
		public Object mainAsset { get { return mMain ?? (mMain = Host.NewObject(name, true, true)); } }
		public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects && mMain != null) mMain.destroyed = true; }
		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle(Path.GetFileNameWithoutExtension(path)) : null;
		}
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
