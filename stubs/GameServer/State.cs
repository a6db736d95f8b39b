// Part of the game-server stand-in: the in-memory state (accounts, sign-ins, sessions, orders, records); lock it to touch it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// Everything the server knows. One lock: the server holds <c>lock (state)</c> around every handler,
	/// so handlers use it freely; other threads (the PK socket, tests) lock it themselves.
	/// </summary>
	public partial class State
	{
		public readonly Seed Seed;
		public readonly long Started = Now();
		public readonly Random Random = new Random();
		public long NextId = 10001;
		public readonly Dictionary<long, Account> Accounts = new Dictionary<long, Account>();
		/// <summary>"type:username" (Constants.Binding type, the name that type signs in with) → account.</summary>
		public readonly Dictionary<string, Account> Logins = new Dictionary<string, Account>();
		/// <summary>JSESSIONID → account; a session stays valid while the server runs.</summary>
		public readonly Dictionary<string, Account> Sessions = new Dictionary<string, Account>();
		public readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
		public readonly List<CapsuleShowSeed> CapsuleShows;
		public readonly List<JObject> ShowOffs;
		/// <summary>Prizes exchanged by the players (ExchangeFeed), newest last: the marquee of the old UI.</summary>
		public readonly List<JObject> ExchangeFeed;
		/// <summary>msg/feedback: who, content, remark.</summary>
		public readonly List<string[]> Feedbacks = new List<string[]>();
		/// <summary>stat/*: the api and its form, one entry a call.</summary>
		public readonly List<string> Stats = new List<string>();

		public State(Seed seed)
		{
			Seed = seed;
			CapsuleShows = new List<CapsuleShowSeed>(seed.CapsuleShows);
			ShowOffs = new List<JObject>(seed.ShowOffs);
			ExchangeFeed = new List<JObject>(seed.ExchangeFeed);
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		/// <summary>The local calendar day of a time in ms (daily login award, free capsules).</summary>
		public static DateTime Day(long ms)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date;
		}

		public long DaysFromStart(double days)
		{
			return Started + (long)(days * 24 * 3600 * 1000);
		}

		public string NewSession(Account a)
		{
			string id = Guid.NewGuid().ToString("N").ToUpperInvariant();
			Sessions[id] = a;
			return id;
		}

		public Account UserOf(string session)
		{
			Account a;
			return session != null && Sessions.TryGetValue(session, out a) ? a : null;
		}

		public Account FindLogin(int type, string username)
		{
			Account a;
			return Logins.TryGetValue(type + ":" + username, out a) ? a : null;
		}

		public void AddLogin(int type, string username, Account a)
		{
			Logins[type + ":" + username] = a;
		}

		public Account FindPhone(string phone)
		{
			foreach (Account a in Accounts.Values) {
				if (phone != null && phone == a.Phone) {
					return a;
				}
			}
			return null;
		}

		/// <summary>A new account signed in by (type, username), with the seed's starting balances and a user level for every machine.</summary>
		public Account NewAccount(int type, string username, string nickname)
		{
			long now = Now();
			NewAccountSeed n = Seed.NewAccount;
			var a = new Account { Id = NextId++, LoginType = type, Gender = n.Gender, FigureUrl = n.FigureUrl,
				Balance0 = n.Balance0, Balance1 = n.Balance1, RegisterDate = now, UpdateDate = now, ReturnSilverDate = now };
			a.Nickname = nickname ?? n.Nickname + a.Id;
			foreach (LevelSeed l in Seed.Levels) {
				// a gold machine above level 0 stays locked (createDate 0) until the player's level or play/unlockLevel opens it
				JToken minLevel = l.Config["minLevel"];
				bool closed = l.Type == 1 && minLevel != null && (int)minLevel > 0;
				a.UserLevels.Add(new UserLevelRec { LevelType = l.Type, LevelNum = l.Num, CreateDate = closed ? 0 : now, UpdateDate = now });
			}
			Accounts[a.Id] = a;
			AddLogin(type, username, a);
			return a;
		}
	}

	/// <summary>An order of the store; paid only when the billing service says so (tests: Server.MarkOrderPaid).</summary>
	public partial class Order
	{
		public string Id;
		public long UserId;
		public int GoodId;
		public bool Paid;
	}
}
