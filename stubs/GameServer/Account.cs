// Part of the game-server stand-in: a player's account (profile, balances, levels, toys, daily records) and its JSON forms.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Account
	{
		public long Id;
		public int LoginType;              // User.typeId: the Constants.Binding type it was created by
		public string Nickname;
		public int Gender;                 // 1 boy, 0 girl
		public string FigureUrl;
		public string Area;
		public string Password;            // md5, null: none set
		public string Phone;
		public string ReceiverName;        // UserDetail.name
		public string Address;             // UserDetail.addr
		public string Uin91;
		public long Balance0;              // 金币 (old UI) / 钻石 diamonds (new UI)
		public long Balance1;              // 银币 (old UI) / 金币 gold coins (new UI)
		public int Level;                  // machine level: PlayInfo.level and User.level
		public long ExpLevel;              // User.reserve1 (0-based; the client shows +1)
		public long Exp;                   // User.reserve2: exp inside the current level
		public long FirstReward;           // User.reserve3: 1 once the first-purchase double was used
		public int Vip;
		public long VipExpire;
		public long ExtraStatus;           // 0: new player (the guides show), 1: guide done
		public long RegisterDate, LastLoginDate, UpdateDate;
		public List<BindingInfo> Bindings = new List<BindingInfo>();   // QQ (11) / Weibo (10)
		public int ContinueTimes;          // daily login: days in a row (1..number of login awards, then again)
		public DateTime AwardDay;          // the day the login award was last taken
		public string SmsPhone, SmsCode;   // the phone being bound by SMS and the code sent to it
		public long LastSilverBack;
		public long ReturnSilverDate;      // Account.returnSilverDate: the gold coins' refill counts from here (Api.Refill)
		public DateTime CapsuleDay;
		public Dictionary<int, int> CapsuleUsed = new Dictionary<int, int>();   // capsule id → free draws used on CapsuleDay
		public List<UserLevelRec> UserLevels = new List<UserLevelRec>();
		public Dictionary<int, int> Toys = new Dictionary<int, int>();          // toy id → how many the player has
		public HashSet<long> ReadMessages = new HashSet<long>();
		public int PkStatus, PkWin, PkLose;
		public long PaidGold, Exchanges;   // top lists

		public class BindingInfo
		{
			public int Type;
			public string Name;
		}

		/// <summary>Daily login statistics: a login on the day after the last one continues the row.</summary>
		public void LoggedIn(long now, int awardDays)
		{
			if (LastLoginDate == 0 || State.Day(LastLoginDate) < State.Day(now).AddDays(-1)) {
				ContinueTimes = 1;
			} else if (State.Day(LastLoginDate) == State.Day(now).AddDays(-1)) {
				ContinueTimes = ContinueTimes % Math.Max(awardDays, 1) + 1;
			}
			LastLoginDate = now;
		}

		public bool HasPassword
		{
			get { return Password != null && Password != Api.Md5(""); }
		}

		public void AddToy(int toyId, int n)
		{
			int c;
			Toys.TryGetValue(toyId, out c);
			Toys[toyId] = c + n;
		}

		public UserLevelRec UserLevel(int type, int num)
		{
			return UserLevels.FirstOrDefault(u => u.LevelType == type && u.LevelNum == num);
		}

		/// <summary>Free draws used today of a capsule (the count starts again each day).</summary>
		public int CapsuleUsedToday(int id)
		{
			if (CapsuleDay != State.Day(State.Now())) {
				CapsuleDay = State.Day(State.Now());
				CapsuleUsed.Clear();
			}
			int used;
			CapsuleUsed.TryGetValue(id, out used);
			return used;
		}

		/// <summary>User (Scripts-common-thrift/User.cs).</summary>
		public JObject User()
		{
			return JObject.FromObject(new { id = Id, status = 0, typeId = LoginType, nickname = Nickname, figureUrl = FigureUrl,
				figureUrlMid = FigureUrl, figureUrlBig = FigureUrl, gender = Gender, updateDate = UpdateDate, lastLoginDate = LastLoginDate,
				registerDate = RegisterDate, extraStatus = ExtraStatus, uin91 = Uin91, phoneNum = Phone, level = Level, vip = Vip,
				vipExpire = VipExpire, reserve1 = ExpLevel, reserve2 = Exp, reserve3 = FirstReward, area = Area }, Api.Json);
		}

		/// <summary>Account (resources/2.0.2/scripts/Account.cs).</summary>
		public JObject AccountInfo(State state)
		{
			SilverBackSeed sb = state.Seed.SilverBack;
			return JObject.FromObject(new { userId = Id, status = 1, balance0 = Balance0, balance1 = Balance1,
				returnSilverDate = ReturnSilverDate, returnSilverTimeInterval = sb.Interval,
				silverReturnNum = sb.ReturnNum, maxReturnNum = sb.MaxReturnNum, version = UpdateDate, updateDate = UpdateDate,
				createDate = RegisterDate }, Api.Json);
		}

		public JObject PlayInfo(State state)
		{
			return JObject.FromObject(new { userId = Id, status = PkStatus, level = Level, fight = 0, fightLimit = state.Seed.Pk.FightLimit,
				toy = Toys.Values.Sum(), updateDate = UpdateDate, createDate = RegisterDate });
		}

		public JObject LoginStatistics()
		{
			return JObject.FromObject(new { continueTimes = ContinueTimes, isContinue = AwardDay != State.Day(State.Now()),
				lastLoginTime = LastLoginDate, reserve0 = 0 });
		}

		public List<JObject> Capsules(State state)
		{
			return state.Seed.Capsules.Select(c => JObject.FromObject(new { id = c.Id, price = c.Price, reserver0 = c.Free,
				reserver1 = CapsuleUsedToday(c.Id) })).ToList();
		}

		public List<JObject> BindingList()
		{
			return Bindings.Select(b => JObject.FromObject(new { type = b.Type, name = b.Name })).ToList();
		}
	}

	/// <summary>A player's record of one machine (UserLevel): toys held (cnt) and caught in all (tot) per toy index.</summary>
	public class UserLevelRec
	{
		public int LevelType, LevelNum;
		public int Status;                 // 0 in progress, 1 finished
		public int Locked;
		public int[] Cnt = new int[12];
		public int[] Tot = new int[12];
		public long CreateDate, UpdateDate;

		public JObject Json(Account a, State state)
		{
			LevelSeed l = state.Seed.Level(LevelType, LevelNum);
			var o = new JObject { ["userId"] = a.Id, ["levelType"] = LevelType, ["levelNum"] = LevelNum, ["levelName"] = l.Name,
				["status"] = Status, ["locked"] = Locked, ["createDate"] = CreateDate, ["updateDate"] = UpdateDate };
			for (int i = 0; i < l.Toys.Count; i++) {
				if (l.Toys[i] != null) {
					o["cnt" + i] = Cnt[i];
					o["tot" + i] = Tot[i];
				}
			}
			return o;
		}
	}
}
