// Part of the game-server stand-in: play/* and toy/* of the machines — levels, rounds, the claw's catches, the toys of a machine, prizes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		const int BOSS = 8, SILVER = 0, GOLD = 1, BIG_REWARD = 2;

		[Route("toy/getLevelList")]
		object GetLevelList(Request r)
		{
			return Ok(r.State.Seed.Levels.Select(l => l.Json(r.State)).ToList());
		}

		[Route("toy/getUserLevelList")]
		object GetUserLevelList(Request r)
		{
			return Ok(r.User.UserLevels.Select(u => u.Json(r.User, r.State)).ToList());
		}

		/// <summary>The toys of a machine (the loading scene fetches their models); the machine becomes the one play/enterLevelWithId enters.</summary>
		[Route("play/getLevelRelativeToys")]
		object GetLevelRelativeToys(Request r)
		{
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			if (l == null) {
				return Fail(-6, "参数错误");
			}
			r.User.Chosen = new[] { l.Type, l.Num };
			return Ok(new { toys = l.Toys.Where(t => t != null).Distinct().Select(t => r.State.Seed.Toy(t.Value).Json()).ToList() });
		}

		/// <summary>A new round in the player's machine: the one named since the last round, else the silver machine of the player's level.</summary>
		[Route("play/enterLevelWithId")]
		object EnterLevelWithId(Request r)
		{
			Account a = r.User;
			List<LevelSeed> silver = r.State.Seed.Levels.Where(x => x.Type == SILVER).OrderBy(x => x.Num).ToList();
			LevelSeed l = a.Chosen != null ? r.State.Seed.Level(a.Chosen[0], a.Chosen[1]) : silver.LastOrDefault(x => x.Num <= a.Level) ?? silver[0];
			a.Chosen = null;
			return Enter(r, l);
		}

		[Route("play/enterLevel")]
		object EnterLevel(Request r)
		{
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			return l == null ? Fail(-6, "参数错误") : Enter(r, l);
		}

		/// <summary>EnterLevelResult; code 3001 when the machine is not open to the player.</summary>
		Reply Enter(Request r, LevelSeed l)
		{
			Account a = r.User;
			UserLevelRec ul = a.UserLevel(l.Type, l.Num);
			if (l.Type == SILVER && l.Num > a.Level) {
				return Fail(3001, "等级不够哦，先做前面的任务吧~");
			}
			if (l.Type == GOLD && ul.CreateDate == 0 && a.Level < Cfg(l, "minLevel")) {
				return Fail(3001, "这个机器还没有解锁哦");
			}
			if (Cfg(l, "authType") == 1 && !a.IsVip) {
				return Fail(3001, "这个机器为会员专享，升级为会员才能玩哦～");
			}
			Reply closed = BigRewardClosed(r.State, l, 3001, 3001);
			if (closed != null) {
				return closed;
			}
			a.Round = new Round { Key = Guid.NewGuid().ToString("N"), Level = l };
			if (l.Type != BIG_REWARD && ul.Locked == 1 && ul.Cnt[BOSS] == 0) {
				a.Round.Toys.Add(NewToy(BOSS, l));
			}
			a.Round.Toys.AddRange(Draw(r.State, a, l, r.State.Seed.Machine.Toys));
			JObject data = ToysData(r.State, a.Round.Toys, l);
			data["level"] = l.Json(r.State);
			data["catcherConfig"] = r.State.Seed.Machine.Catcher;
			data["roundKey"] = a.Round.Key;
			data["refreshCost"] = Cfg(l, "refreshCost");
			return Ok(data);
		}

		/// <summary>A big-reward machine outside its time window: code early (not started yet) or late (over).</summary>
		static Reply BigRewardClosed(State s, LevelSeed l, int early, int late)
		{
			long now = State.Now();
			if (l.StartDays != null && now < s.DaysFromStart(l.StartDays.Value)) {
				return Fail(early, "活动还没有开始哦");
			}
			if (l.EndDays != null && now > s.DaysFromStart(l.EndDays.Value)) {
				return Fail(late, "活动已经结束了");
			}
			return null;
		}

		/// <summary>One catch: the level's catchCost plus the chosen claw's cost, in balance1 (the client takes it off balance1 too).</summary>
		[Route("play/payForUserLevel")]
		object PayForUserLevel(Request r)
		{
			Account a = r.User;
			if (a.Round == null) {
				return Fail(3002, "请先进入机器");
			}
			Reply closed = BigRewardClosed(r.State, a.Round.Level, 6000, 6001);
			if (closed != null) {
				return closed;
			}
			Refill(a, r.State.Seed.SilverBack);
			long cost = Cfg(a.Round.Level, "catchCost", 1) + ClawCost(r.State, r.Int("catcherLevel"));
			if (a.Balance1 < cost) {
				return Fail(20, "钱币不够了");
			}
			a.Balance1 -= cost;
			return Ok();
		}

		static int ClawCost(State s, int claw)
		{
			JToken c = s.Seed.Machine.Catcher["cost" + claw];
			return c == null ? 0 : (int)c;
		}

		/// <summary>New toys in the machine for refreshCost, in balance0 (the client checks and takes balance0); code 20 when short.</summary>
		[Route("play/refreshForUserLevel2")]
		object RefreshForUserLevel2(Request r)
		{
			Account a = r.User;
			if (a.Round == null) {
				return Fail(3002, "请先进入机器");
			}
			int cost = Cfg(a.Round.Level, "refreshCost");
			if (a.Balance0 < cost) {
				return Fail(20, "金币不够了");
			}
			a.Balance0 -= cost;
			return Redraw(r, a);
		}

		/// <summary>After a level-up: the machine is filled again, now with the toys of the new level.</summary>
		[Route("play/enterLevelUp")]
		object EnterLevelUp(Request r)
		{
			return r.User.Round == null ? Fail(3002, "请先进入机器") : Redraw(r, r.User);
		}

		Reply Redraw(Request r, Account a)
		{
			LevelSeed l = a.Round.Level;
			a.Round.Toys.RemoveAll(t => t.Index != BOSS || l.Type == BIG_REWARD);
			a.Round.Toys.AddRange(Draw(r.State, a, l, r.State.Seed.Machine.Toys));
			JObject data = ToysData(r.State, a.Round.Toys, l);
			data["refreshCost"] = Cfg(l, "refreshCost");
			return Ok(data);
		}

		/// <summary>
		/// A toy reached the chute. toyId is its ToyInfo.id as JSON, whose id is the toy's kind (the client finds a toy's info by it):
		/// one toy of that kind leaves the machine. addToy=True: the player gets it (the machine's count and tot, the toy map).
		/// A new toy takes its place. Catching unlockToys toys in all unlocks PK (fightUnlock).
		/// </summary>
		[Route("play/catchUserLevelCatchingToy2")]
		object CatchUserLevelCatchingToy2(Request r)
		{
			Account a = r.User;
			long id;
			try {
				id = (long)JObject.Parse(r.Str("toyId"))["id"];
			} catch (Exception) {
				return Fail(-6, "参数错误");
			}
			MachineToy t = a.Round != null && a.Round.Key == r.Str("roundKey") ? a.Round.Toys.FirstOrDefault(x => x.ToyId == id) : null;
			if (t == null) {
				return Fail(3003, "机器里没有这个娃娃");
			}
			LevelSeed l = a.Round.Level;
			a.Round.Toys.Remove(t);
			if (r.Bool("addToy")) {
				UserLevelRec ul = a.UserLevel(l.Type, l.Num);
				ul.Cnt[t.Index]++;
				ul.Tot[t.Index]++;
				ul.UpdateDate = State.Now();
				a.AddToy(t.ToyId, 1);
			}
			bool unlock = (a.PkStatus & 1) == 0 && a.UserLevels.Sum(u => u.Tot.Sum()) >= r.State.Seed.Pk.UnlockToys;
			if (unlock) {
				a.PkStatus |= 1;
			}
			List<MachineToy> more = Draw(r.State, a, l, 1);
			a.Round.Toys.AddRange(more);
			JObject data = ToysData(r.State, more, l);
			data["playInfo"] = a.PlayInfo(r.State);
			data["fightUnlock"] = unlock;
			return Ok(data);
		}

		[Route("play/missUserLevelCatchingToy")]
		object MissUserLevelCatchingToy(Request r)
		{
			Round round = r.User.Round;
			return round != null && round.Key == r.Str("roundKey") ? Ok() : Fail(3002, "请先进入机器");
		}

		/// <summary>
		/// A machine done: every toy held at least min times. Silver: the level's reward in balance0 (the client adds it to balance0).
		/// Gold: the machine's prize in the chosen kind (rewardType), for its toys. Either way the player's machine level goes up.
		/// </summary>
		[Route("play/finishLevel")]
		object FinishLevel(Request r)
		{
			Account a = r.User;
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			UserLevelRec ul = l == null ? null : a.UserLevel(l.Type, l.Num);
			if (ul == null || ul.Status != 0 || (l.Type == SILVER && a.Level != l.Num) || l.Type == BIG_REWARD) {
				return Fail(1, "这个任务还不能完成");
			}
			for (int i = 0; i < l.Toys.Count; i++) {
				if (l.Toys[i] != null && ul.Cnt[i] < Min(l, i)) {
					return Fail(1, "娃娃还没有集齐哦");
				}
			}
			int reward = 0;
			if (l.Type == SILVER) {
				reward = Cfg(l, "reward");
				a.Balance0 += reward;
			} else {
				for (int i = 0; i < l.Toys.Count; i++) {
					if (l.Toys[i] != null) {
						ul.Cnt[i] -= Min(l, i);
						a.AddToy(l.Toys[i].Value, -Min(l, i));
					}
				}
				r.State.AddPrizeOrder(a, l.Good.Value, r.Str("rewardType"));
			}
			ul.Status = 1;
			ul.UpdateDate = State.Now();
			a.Level++;
			return Ok(new { reward = reward });
		}

		/// <summary>Opens a gold machine below the player's level for its unlockCost in balance0 (the client takes it off balance0).</summary>
		[Route("play/unlockLevel")]
		object UnlockLevel(Request r)
		{
			Account a = r.User;
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			UserLevelRec ul = l == null ? null : a.UserLevel(l.Type, l.Num);
			if (ul == null) {
				return Fail(-6, "参数错误");
			}
			if (ul.CreateDate == 0) {
				int cost = Cfg(l, "unlockCost");
				if (a.Balance0 < cost) {
					return Fail(20, "金币不够了");
				}
				a.Balance0 -= cost;
				ul.CreateDate = State.Now();
			}
			return Ok();
		}

		/// <summary>The boss opens once each of toys 0..7 was caught min times and one of each is held; one of each is used, and the boss drops into the machine.</summary>
		[Route("play/unlockAndDropBossToy")]
		object UnlockAndDropBossToy(Request r)
		{
			Account a = r.User;
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			UserLevelRec ul = l == null ? null : a.UserLevel(l.Type, l.Num);
			if (ul == null || l.Type == BIG_REWARD || l.Toys.Count <= BOSS || ul.Locked != 0 || ul.Status != 0
				|| Enumerable.Range(0, BOSS).Any(i => ul.Cnt[i] < 1 || ul.Tot[i] < Min(l, i))) {
				return Fail(1, "BOSS还不能解锁");
			}
			for (int i = 0; i < BOSS; i++) {
				ul.Cnt[i]--;
				a.AddToy(l.Toys[i].Value, -1);
			}
			ul.Locked = 1;
			var boss = new List<MachineToy> { NewToy(BOSS, l) };
			if (a.Round != null && a.Round.Level == l) {
				a.Round.Toys.AddRange(boss);
			}
			return Ok(ToysData(r.State, boss, l));
		}

		[Route("play/getToy")]
		object GetToy(Request r)
		{
			ToySeed t = r.State.Seed.Toy(r.Int("toyId"));
			if (t == null) {
				return Fail(-6, "参数错误");
			}
			JObject o = t.Json();
			o["userToy"] = r.User.ToyCount(t.Id);
			return Ok(o);
		}

		/// <summary>Sells one toy of a machine for its price in balance1; the last one (or none) is not sold.</summary>
		[Route("play/sellToy")]
		object SellToy(Request r)
		{
			Account a = r.User;
			UserLevelRec ul;
			ToySeed t = LevelToy(r, out ul);
			if (t == null) {
				return Fail(-6, "参数错误");
			}
			int i = r.Int("toyIndex");
			if (ul.Cnt[i] <= 1) {
				return Fail(1, ul.Cnt[i] == 1 ? "最后一个娃娃不能卖出" : "没有可卖出娃娃");
			}
			ul.Cnt[i]--;
			a.AddToy(t.Id, -1);
			a.Balance1 += t.Price;
			return Ok();
		}

		/// <summary>A gold machine's boss for the machine's prize (GoodItem of the prize order); the boss locks again.</summary>
		[Route("play/exchangeToy")]
		object ExchangeToy(Request r)
		{
			UserLevelRec ul;
			ToySeed t = LevelToy(r, out ul);
			if (t == null) {
				return Fail(-6, "参数错误");
			}
			LevelSeed l = r.State.Seed.Level(ul.LevelType, ul.LevelNum);
			int i = r.Int("toyIndex");
			if (l.Type != GOLD || i != BOSS || l.Good == null) {
				return Fail(1, "这个娃娃不能兑换奖品");
			}
			if (ul.Cnt[i] < 1) {
				return Fail(1, "没有可兑换的奖品");
			}
			ul.Cnt[i]--;
			ul.Locked = 0;                 // the next boss has to be opened again
			r.User.AddToy(t.Id, -1);
			return Ok(r.State.AddPrizeOrder(r.User, l.Good.Value, null));
		}

		/// <summary>A big-reward machine's toy for its prize: the good gN of the machine's config for toy N; a prize of the machine's winners list.</summary>
		[Route("play/exchangeBigRewardToy")]
		object ExchangeBigRewardToy(Request r)
		{
			Account a = r.User;
			UserLevelRec ul;
			ToySeed t = LevelToy(r, out ul);
			LevelSeed l = t == null ? null : r.State.Seed.Level(ul.LevelType, ul.LevelNum);
			int i = r.Int("toyIndex");
			if (l == null || l.Type != BIG_REWARD || l.Config["g" + i] == null) {
				return Fail(1, "这个娃娃不能兑换奖品");
			}
			if (ul.Cnt[i] < 1) {
				return Fail(1, "您貌似没有这个娃娃呢～");
			}
			ul.Cnt[i]--;
			a.AddToy(t.Id, -1);
			JObject order = r.State.AddPrizeOrder(a, (int)l.Config["g" + i], null);
			r.State.Prizes.Add(JObject.FromObject(new { levelType = l.Type, levelNum = l.Num, rewardType = i, uId = a.Id, userNickname = a.Nickname,
				userIconUrl = a.FigureUrl, goodId = (long)order["id"], goodIconUrl = (string)order["iconUrl"], money = (double)order["price"],
				content = "兑换了" + order["name"], updateTime = (long)order["applyDate"] }));
			return Ok(order);
		}

		[Route("play/getPrizeInfoListCount")]
		object GetPrizeInfoListCount(Request r)
		{
			return Ok(new { count = Prizes(r).Count() });
		}

		[Route("play/getBigRewardPrizeInfoList")]
		object GetBigRewardPrizeInfoList(Request r)
		{
			return Ok(Prizes(r).Reverse().ToList());
		}

		static IEnumerable<JObject> Prizes(Request r)
		{
			return r.State.Prizes.Where(p => (int)p["levelType"] == r.Int("levelType") && (int)p["levelNum"] == r.Int("levelNum"));
		}

		/// <summary>Posts the caught toy to the player's Weibo (fight=1: a PK catch from rivalId).</summary>
		[Route("play/shareCatchedToy")]
		object ShareCatchedToy(Request r)
		{
			Account a = r.User;
			ToySeed t = r.State.Seed.Toy(r.Int("toyId"));
			if (t == null) {
				return Fail(-6, "参数错误");
			}
			if (!a.Bindings.Any(b => b.Type == TYPE_WEIBO)) {
				return Fail(1, "请先绑定微博");
			}
			Account rival;
			r.State.Accounts.TryGetValue(r.Long("rivalId"), out rival);
			r.State.WeiboPosts.Add(a.Nickname + ": 我" + (rival != null ? "从" + rival.Nickname + "那里" : "在疯狂娃娃机里") + "夹到了" + t.Name + "！");
			return Ok();
		}

		/// <summary>The toy at toyIndex of the player's machine (levelType, levelNum), when it is toyId.</summary>
		static ToySeed LevelToy(Request r, out UserLevelRec ul)
		{
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			int i = r.Int("toyIndex", -1);
			ul = l == null ? null : r.User.UserLevel(l.Type, l.Num);
			if (ul == null || i < 0 || i >= l.Toys.Count || l.Toys[i] != r.Int("toyId")) {
				return null;
			}
			return r.State.Seed.Toy(l.Toys[i].Value);
		}

		/// <summary>n toys for a machine, at random among its toys the player's level has opened (toyLevel); the boss place only on a big-reward machine.</summary>
		static List<MachineToy> Draw(State s, Account a, LevelSeed l, int n)
		{
			List<int> places = Enumerable.Range(0, l.Toys.Count).Where(i => l.Toys[i] != null && (i != BOSS || l.Type == BIG_REWARD)
				&& s.Seed.Toy(l.Toys[i].Value).ToyLevel <= a.ExpLevel).ToList();
			var toys = new List<MachineToy>();
			for (int k = 0; k < n && places.Count > 0; k++) {
				toys.Add(NewToy(places[s.Random.Next(places.Count)], l));
			}
			return toys;
		}

		static MachineToy NewToy(int index, LevelSeed l)
		{
			return new MachineToy { ToyId = l.Toys[index].Value, Index = index };
		}

		/// <summary>{toys: [Toy], toyInfos: [ToyInfo]}, paired by position.</summary>
		static JObject ToysData(State s, List<MachineToy> toys, LevelSeed l)
		{
			return new JObject {
				["toys"] = new JArray(toys.Select(t => s.Seed.Toy(t.ToyId).Json())),
				["toyInfos"] = new JArray(toys.Select(t => JObject.FromObject(new { id = new { id = t.ToyId, levelType = l.Type, levelNum = l.Num, levelNo = t.Index } })))
			};
		}

		static int Cfg(LevelSeed l, string key, int def = 0)
		{
			JToken v = l.Config[key];
			return v == null ? def : (int)v;
		}

		static int Min(LevelSeed l, int i)
		{
			return i < l.Mins.Count && l.Mins[i] != null ? l.Mins[i].Value : 1;
		}
	}
}
