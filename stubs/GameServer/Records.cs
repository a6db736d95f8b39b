// Part of the game-server stand-in: the records of play, the store and fights (rounds, prize orders, prizes, fights, Weibo posts).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Account
	{
		public int[] Chosen;               // (type, num) of the machine named by play/getLevelRelativeToys for the next round
		public Round Round;                // the machine being played
		public int BoxKeys;
		public DateTime TransDay;          // account/transBalance: once a day
		public List<JObject> PrizeOrders = new List<JObject>();   // GoodItem: prizes exchanged (store/getExchangeOrderList), newest last

		public bool IsVip
		{
			get { return Vip > 0 && VipExpire > State.Now(); }
		}

		/// <summary>VIP level vip for days more (from now, or from the end of the same level still running).</summary>
		public void GiveVip(int vip, int days)
		{
			long from = vip == Vip && IsVip ? VipExpire : State.Now();
			Vip = vip;
			VipExpire = from + days * 24L * 3600 * 1000;
		}

		/// <summary>Takes n of a toy: from the toy map, and from the machines' counts that hold it.</summary>
		public void TakeToy(int toyId, int n, State s)
		{
			AddToy(toyId, -n);
			foreach (UserLevelRec ul in UserLevels) {
				LevelSeed l = s.Seed.Level(ul.LevelType, ul.LevelNum);
				for (int i = 0; i < l.Toys.Count && n > 0; i++) {
					int k = l.Toys[i] == toyId ? Math.Min(n, ul.Cnt[i]) : 0;
					ul.Cnt[i] -= k;
					n -= k;
				}
			}
		}

		public int ToyCount(int toyId)
		{
			int n;
			Toys.TryGetValue(toyId, out n);
			return n;
		}
	}

	/// <summary>A round in a machine: its key and the toys lying in it.</summary>
	public class Round
	{
		public string Key;
		public LevelSeed Level;
		public List<MachineToy> Toys = new List<MachineToy>();
	}

	/// <summary>A toy lying in a machine: ToyInfo.id {id: ToyId, levelType, levelNum, levelNo: Index}.</summary>
	public class MachineToy
	{
		public int ToyId;
		public int Index;
	}

	/// <summary>An asynchronous fight (FightInfo): round r is played by the peer when r is odd, by the user when even.</summary>
	public class Fight
	{
		public const int BEGIN = 0, END = 1, DELETED = -2;
		public long Id, UserId, PeerId;
		public int Round = 1, Status = BEGIN, UserScore, PeerScore, Push;
		public long CreateDate, UpdateDate, LastPushDate;
		public bool Pusher;                // the user (not the peer) pushed last
		public HashSet<long> RemovedBy = new HashSet<long>();

		public bool Has(long id)
		{
			return id == UserId || id == PeerId;
		}

		/// <summary>FightInfo.isMyTurn: the round's player while it is on, the other one once it ended.</summary>
		public bool IsTurn(long id)
		{
			bool peerRound = Round % 2 == 1;
			return Status == BEGIN ? (id == PeerId) == peerRound : Status == END && (id == PeerId) != peerRound;
		}

		public JObject Json(State s)
		{
			Account u = s.Accounts[UserId], p = s.Accounts[PeerId];
			return JObject.FromObject(new { id = Id, userId = UserId, userNickname = u.Nickname, userFigureUrl = u.FigureUrl, peerId = PeerId,
				peerNickname = p.Nickname, peerFigureUrl = p.FigureUrl, round = Round, gender = u.Gender, status = Status, userScore = UserScore,
				peerScore = PeerScore, updateDate = UpdateDate, createDate = CreateDate, lastPushDate = LastPushDate, push = Push, pusher = Pusher });
		}
	}

	public partial class State
	{
		public long NextOrder = 1;
		public long NextFight = 1;
		/// <summary>PrizeInfo: prizes won on the big-reward machines.</summary>
		public readonly List<JObject> Prizes = new List<JObject>();
		public readonly List<Fight> Fights = new List<Fight>();
		/// <summary>What the Weibo stand-in was asked to post (shares, invitations), one line each.</summary>
		public readonly List<string> WeiboPosts = new List<string>();
		/// <summary>"userId:name" of the Weibo people a player invited.</summary>
		public readonly HashSet<string> Invited = new HashSet<string>();

		public string NewOrderId()
		{
			return Day(Now()).ToString("yyyyMMdd") + (NextOrder++).ToString("D6");
		}

		/// <summary>A prize the player gets for good goodId: a prize order (sent at once to the receiver's address) and a line in the exchange feed.</summary>
		public JObject AddPrizeOrder(Account a, int goodId, string type)
		{
			long now = Now();
			var o = (JObject)Seed.Good(goodId).DeepClone();
			o["orderId"] = NewOrderId();
			o["status"] = 1;
			o["send"] = "已发货";
			o["sendInfo"] = string.Join(" ", new[] { "收货人：" + a.ReceiverName, a.Address, string.IsNullOrEmpty(type) ? null : "款式：" + type }
				.Where(x => !string.IsNullOrEmpty(x)));
			o["applyDate"] = now;
			o["applyDateStr"] = DateTimeOffset.FromUnixTimeMilliseconds(now).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
			o["showOffStatus"] = -1;
			a.PrizeOrders.Add(o);
			a.Exchanges++;
			ExchangeFeed.Add(JObject.FromObject(new { nickname = a.Nickname, figureUrl = a.FigureUrl, content = "兑换了" + o["name"],
				date = Day(now).ToString("yyyy-MM-dd") }));
			return o;
		}
	}

	public partial class Order
	{
		public string Kind;                // the payment service: alipay, iap, yeepay, ...
		public long OtherId;               // the account the good is for, -1: the payer
		public long CreateDate;
		public bool Credited;
	}
}
