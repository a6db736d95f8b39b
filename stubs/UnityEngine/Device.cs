// Stand-in for the Android device behind the game's activity: answers from a device settings file, toasts, web binding, photos (UnityEngine)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Device
	{
		static readonly HttpClient http = new HttpClient();
		static string loadedFrom;
		static Dictionary<string, JsonElement> settings;
		static int photos;

		static Dictionary<string, JsonElement> Settings
		{
			get
			{
				string path = Host.DeviceSettingsPath ?? Path.Combine(AppContext.BaseDirectory, "device.json");
				if (settings == null || loadedFrom != path)
				{
					// Read once per path and kept, so later edits to the file go unseen:
					// isWifiConnected, getLatitude and getLongitude stay fixed, where a real
					// device reports its current state.
					settings = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
					loadedFrom = path;
				}
				return settings;
			}
		}
		static object Setting(string key)
		{
			JsonElement v;
			if (!Settings.TryGetValue(key, out v)) return null;
			switch (v.ValueKind)
			{
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number: return v.GetDouble();
				case JsonValueKind.String: return v.GetString();
				default: return null;
			}
		}

		// the phone's contacts (setting "contacts": [{name, phone}]) as the contacts database answers them: people to invite by SMS
		static string Contacts(int index, int count)
		{
			var list = new List<Dictionary<string, object>>();
			JsonElement contacts;
			if (Settings.TryGetValue("contacts", out contacts))
				foreach (JsonElement c in contacts.EnumerateArray())
					list.Add(new Dictionary<string, object> { ["id"] = -1, ["bindType"] = 12, ["bindId"] = c.GetProperty("phone").GetString(),
						["name"] = c.GetProperty("name").GetString(), ["status"] = -3 });
			return JsonSerializer.Serialize(list.GetRange(Math.Min(index, list.Count), Math.Max(0, Math.Min(count, list.Count - index))));
		}

		internal static object Call(string method, object[] args)
		{
			switch (method)
			{
				case "getIMEI": return Setting("imei");
				case "getIMSI": return Setting("imsi");
				case "getMAC": return Setting("mac");
				case "getPhoneNum": return Setting("phoneNumber");
				case "getAppPackageName": return Setting("packageName");
				case "getAppVersionName": return Setting("versionName");
				case "getAppVersionCode": return Setting("versionCode");
				case "getAppChannel": return Setting("channel");
				case "getAppPublicKey": return Setting("publicKey");
				case "getDeviceSofterwareVersion": return Setting("systemVersion");
				case "getLocalizedModel": return Setting("model");
				case "isWifiConnected": return Setting("wifi");
				case "getLatitude": return Setting("latitude");
				case "getLongitude": return Setting("longitude");
				case "showToast": Host.Print("[toast] " + args[0]); return null;
				case "startBinding":
					// (object, method, url, type, userId, info) answers there; (url, type, userId, info) answers LoginCamera.LoginEnd
					// when the page is the sign-in service's binding page, and only opens any other page (a WAP payment page)
					if (args.Length >= 6) Binding((string)args[0], (string)args[1], (string)args[2]);
					else Binding(((string)args[0]).Contains("/bind/bind.jsp") ? "LoginCamera" : null, "LoginEnd", (string)args[0]);
					return null;
				case "takePhotoUnity": Photo(); return null;
				case "loginXiaomi":
					Host.Print("[device] Xiaomi sign-in as " + Setting("account"));
					Host.Post(() => UnitySendMessage("StartPage", "onLoginXiaomi", (string)Setting("account")));
					return null;
				case "startAlipay":
				case "payXiaomi":
				case "bestPayPayAction":
				case "sendSmsBackground":
					// the billing service: nothing is paid, so no success callback comes
					Host.Print("[pay] " + method + " (" + string.Join(", ", args) + "): not paid");
					return null;
				case "sendSms": Host.Print("[sms] to " + args[0] + ": " + args[1]); return true;
				case "rebuildContactsDb":
					Host.Post(() => UnitySendMessage((string)args[0], (string)args[1], ""));
					return null;
				case "getContactsByIndex":
					Host.Post(() => UnitySendMessage((string)args[0], (string)args[1], Contacts(System.Convert.ToInt32(args[2]), System.Convert.ToInt32(args[3]))));
					return true;
				case "exit": Host.Print("[device] exit"); Host.Quit(); return null;
				default:
					Host.Print("[device] " + method + "(" + string.Join(", ", args) + ")");
					return null;
			}
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// what the native side's UnitySendMessage does: the message, on the main thread
		static void UnitySendMessage(string objectName, string method, string text)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Debug.LogWarning("UnitySendMessage: object " + objectName + " not found"); return; }
			go.SendMessage(method, text);
		}

		// the web binding page: opened, and its answer sent back to the object named
		static void Binding(string objectName, string method, string url)
		{
			Host.Print("[device] binding page " + url);
			if (objectName == null) return;
			Task.Run(() =>
			{
				string text;
				try { text = http.GetStringAsync(url).Result; }
				catch (Exception e) { Host.Print("[device] binding page failed: " + (e.InnerException ?? e).Message); return; }
				Host.Post(() => UnitySendMessage(objectName, method, text));
			});
		}

		// the camera: a blank photo saved under persistentDataPath, handed to the ShowOff dialog
		static void Photo()
		{
			string name = "photo" + (++photos) + ".png";
			Directory.CreateDirectory(Application.persistentDataPath);
			string path = Path.Combine(Application.persistentDataPath, name);
			File.WriteAllBytes(path, BlankPng(480, 640));
			Host.Print("[device] photo " + path);
			Host.Post(() =>
			{
				UnitySendMessage("ShowOff", "pictureCallback", name);
				UnitySendMessage("ShowOff", "getIconUrlCallback", path);   // the picture where the game's ImageCache reads local files
			});
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;   // bit depth; colour type 0 (grey)
			Chunk(png, "IHDR", header);
			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[width + 1];
				for (int i = 1; i < row.Length; i++) row[i] = 255;
				for (int y = 0; y < height; y++) z.Write(row);
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b);
		}
	}
}
