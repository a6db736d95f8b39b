// Part of the game-server stand-in: the seed data (seed.json, one section per area) and its JSON forms for the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// seed.json. "$BASE/" in the file stands for the server's own address (images, asset bundles).
	/// A "config" object of a good or a level reaches the client as a JSON string, as the client parses it.
	/// Times that must be near "now" are written as days relative to the server's start (startDays, endDays).
	/// </summary>
	public partial class Seed
	{
		public string MinClientVersion;        // a login from an older app (its "version") is answered 3 with appstore_url
		public NewAccountSeed NewAccount;
		public List<ToySeed> Toys;
		public List<LevelSeed> Levels;
		public List<JObject> Goods;            // GoodItem as the client reads it (store/getStores)
		public List<JObject> ShowOffs;         // GoodItem: the show-off list (store/getShowOffList)
		public List<JObject> ExchangeFeed;     // ExchangeFeed: nickname, figureUrl, content, date (feed/getGlobalExchangeFeed)
		public List<LoginAwardSeed> LoginAwards;
		public List<CapsuleSeed> Capsules;
		public List<CapsuleShowSeed> CapsuleShows;
		public JObject Configs;                // name -> value (config/getConfigByName; a non-string value is sent as JSON text)
		public SilverBackSeed SilverBack;
		public PkSeed Pk;
		public MachineSeed Machine;
		public List<CapsulePrize> PropBox;     // what a box key opens (store/openPropBox), weighted
		public List<WeiboFriendSeed> WeiboFriends;   // the Weibo stand-in's friends of every Weibo user (social/getFriendsSina)
		public List<AwardToySeed> AwardToys;
		public List<AwardCycleSeed> AwardCycles;
		public List<GuideSeed> Guide;
		public List<SysMessageSeed> SysMessages;
		public List<JObject> AssetInfo;        // AssetInfoResult: assetName, assetVersion, assetSize, assetUrl, localPath

		public static Seed Load(string path, string baseUrl)
		{
			Seed seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path).Replace("$BASE/", baseUrl));
			foreach (JObject g in seed.Goods.Concat(seed.ShowOffs)) {
				if (g["config"] is JObject) {
					g["config"] = g["config"].ToString(Formatting.None);
				}
			}
			return seed;
		}

		public ToySeed Toy(int id)
		{
			return Toys.FirstOrDefault(t => t.Id == id);
		}

		public LevelSeed Level(int type, int num)
		{
			return Levels.FirstOrDefault(l => l.Type == type && l.Num == num);
		}

		public JObject Good(int id)
		{
			return Goods.FirstOrDefault(g => (int)g["id"] == id);
		}

		/// <summary>A config value as the client reads it: a string, or the JSON text of anything else.</summary>
		public string Config(string name)
		{
			JToken v = Configs[name];
			return v == null ? null : v.Type == JTokenType.String ? (string)v : v.ToString(Formatting.None);
		}
	}

	public class NewAccountSeed
	{
		public string Nickname;     // new accounts are named Nickname + id unless the sign-in service gives a name
		public int Gender;
		public long Balance0;       // 金币 (old UI) / 钻石 diamonds (new UI)
		public long Balance1;       // 银币 (old UI) / 金币 gold coins (new UI)
		public string FigureUrl;
	}

	public class ToySeed
	{
		public int Id;
		public string Name;
		public int Price;
		public int Star;
		public int ToyLevel;
		public long ToyExp;
		public string AssetUrl;
		public string MidIconUrl;

		public JObject Json()
		{
			return JObject.FromObject(new { id = Id, name = Name, price = Price, star = Star, toyLevel = ToyLevel, toyExp = ToyExp,
				assetUrl = AssetUrl, midIconUrl = MidIconUrl });
		}
	}

	/// <summary>A machine: Level.type 0 silver, 1 gold, 2 big reward. Toys[i] is toy i of the machine (null: no toy at i; 8 is the boss, or the big prize).</summary>
	public class LevelSeed
	{
		public int Type;
		public int Num;
		public int Status;
		public string Name;
		public string IconUrl;
		public int? Good;
		public List<int?> Toys;
		public List<int?> Mins;
		public JObject Config;          // LevelConfig
		public double? StartDays;       // big reward: LevelConfig.startTime/endTime, days from the server's start
		public double? EndDays;

		/// <summary>Level as the client reads it (toyN, minN, toyNAssertUrl, toyNMidIconUrl, config as a string).</summary>
		public JObject Json(State state)
		{
			var config = (JObject)Config.DeepClone();
			if (StartDays != null) {
				config["startTime"] = state.DaysFromStart(StartDays.Value);
				config["endTime"] = state.DaysFromStart(EndDays.Value);
			}
			var o = new JObject { ["type"] = Type, ["num"] = Num, ["status"] = Status, ["name"] = Name, ["iconUrl"] = IconUrl,
				["config"] = config.ToString(Formatting.None), ["createDate"] = state.Started, ["updateDate"] = state.Started };
			if (Good != null) {
				o["good"] = Good;
			}
			for (int i = 0; i < Toys.Count; i++) {
				if (Toys[i] == null) {
					continue;
				}
				ToySeed t = state.Seed.Toy(Toys[i].Value);
				o["toy" + i] = t.Id;
				o["min" + i] = i < Mins.Count ? Mins[i] : 1;
				o["toy" + i + "AssertUrl"] = t.AssetUrl;
				o["toy" + i + "MidIconUrl"] = t.MidIconUrl;
			}
			return o;
		}
	}

	public class LoginAwardSeed
	{
		public int Day;
		public int Type;   // 0 diamonds (balance0), otherwise gold (balance1)
		public int Num;
		public string Url;
	}

	public class CapsuleSeed
	{
		public int Id;
		public int Price;      // diamonds (balance0)
		public int Free;       // free draws a day
		public List<CapsulePrize> Prizes;
	}

	public class CapsulePrize
	{
		public int Type;       // 0 diamonds, 1 gold, 2 exp, 3 toy
		public int Num;
		public int ToyId;
		public int ToyType;    // toy background colour 1..4
		public int Weight;
	}

	public class CapsuleShowSeed
	{
		public string UserName;
		public string Name;
		public int Type;
		public string Config;  // the toy's icon for type 3
	}

	public class SilverBackSeed
	{
		public int Num;            // gold coins (balance1) given by account/getSilverBack
		public int Below;          // only while balance1 is below this
		public long Interval;      // ms between two silver backs
		public long ReturnNum;     // Account.silverReturnNum / maxReturnNum (client-side refill)
		public long MaxReturnNum;
		public List<JObject> Notifications;   // cons.silverBack: notify, silverBackStartTimeInterval, copywriting
	}

	public class PkSeed
	{
		public int UnlockToys;           // toys caught in all that unlock PK (PlayInfo.status bit 0)
		public int MinPush;
		public long PushMinInterval;
		public int FightLimit;
		public long MatchTime;           // ms a PK match lasts (PlayRoom.timeInterval)
		public List<JObject> Catchers;   // NewPkCatcher (pk/loadCatcher)
	}

	/// <summary>The claw machine: toys in a round, and the five claws (CatcherConfig: extra cost, force, rate).</summary>
	public class MachineSeed
	{
		public int Toys;
		public JObject Catcher;
	}

	public class WeiboFriendSeed
	{
		public string BindId;
		public string Name;
	}

	public class AwardToySeed
	{
		public int Id;
		public int Good;
		public int Type;
		public int Status;
		public string Name;
		public string Desc;
		public string IconUrl;     // awardGoodUrl, also the cycle's awardToyUrlN
		public string DescUrl;
		public long Diamonds;      // awardExchangeDiamond
		public List<int> Toys;
		public List<int> Mins;
	}

	public class AwardCycleSeed
	{
		public int Id;
		public string Num;
		public int Type;
		public int Status;
		public double StartDays;
		public double EndDays;
		public List<int> Awards;   // award toy ids, award0..14

		public JObject Json(State state)
		{
			var o = new JObject { ["id"] = Id, ["num"] = Num, ["type"] = Type, ["status"] = Status,
				["startDate"] = state.DaysFromStart(StartDays), ["endDate"] = state.DaysFromStart(EndDays) };
			for (int i = 0; i < Awards.Count; i++) {
				o["award" + i] = Awards[i];
				o["awardToyUrl" + i] = state.Seed.AwardToys.First(a => a.Id == Awards[i]).IconUrl;
			}
			return o;
		}
	}

	/// <summary>cons.guide: the toys of the first-run tutorial; ToyNum is the toy's index in the machine.</summary>
	public class GuideSeed
	{
		public int Index;
		public int ToyId;
		public int LevelType;
		public int LevelNum;
		public int ToyNum;
	}

	public class SysMessageSeed
	{
		public long Id;
		public string Title;
		public string Content;
	}
}
