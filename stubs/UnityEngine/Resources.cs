// Stand-in for Unity's Resources (prefabs as placeholder templates, blank assets) and PlayerPrefs (a small file) (UnityEngine)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void Clear() { loaded.Clear(); }

		public static Object Load(string path) { return Load(path, AssetType(path)); }
		/// <summary>
		/// Never returns null in this stub: a missing asset becomes a placeholder prefab or a blank
		/// instance, whereas Unity returns null when nothing lies at the path.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset) return asset;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || type == typeof(Object)) asset = Prefab(last);
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = last;
			}
			loaded[key] = asset;
			return asset;
		}

		// what an untyped Load finds there: the asset folders of the game's Resources, else a prefab
		static Type AssetType(string path)
		{
			if (Host.Prefabs.ContainsKey(path.Substring(path.LastIndexOf('/') + 1))) return typeof(GameObject);   // a prefab the start names, wherever it lies
			if (path.StartsWith("Audio/")) return typeof(AudioClip);
			if (path.StartsWith("Textures/")) return typeof(Texture2D);
			if (path.StartsWith("Skins/")) return typeof(GUISkin);
			if (path.Contains("/Materials/")) return typeof(Material);
			return typeof(GameObject);
		}

		// a prefab template: a placeholder carrying the script named like the path's last part
		static GameObject Prefab(string last)
		{
			Type script;
			if (!Host.Prefabs.TryGetValue(last, out script) && Host.GameAssembly != null)
			{
				script = Host.GameAssembly.GetType(last, false);
				if (script != null && !typeof(Component).IsAssignableFrom(script)) script = null;
			}
			GameObject go = Host.NewObject(last, true, true);
			if (script != null) go.AddComponent(script);
			Action<GameObject> parts;
			if (Host.PrefabParts.TryGetValue(last, out parts)) parts(go);
			return go;
		}

		/// <summary>
		/// Frees nothing and is done at once in this stub, whereas Unity unloads assets that
		/// nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { mDone = true }; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		internal static void Reload() { values = null; }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement v;
			int i;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : defaultValue;
		}
		public static string GetString(string key)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
