// Part of the game-server stand-in: store/* — the goods catalogue, buying with the balance (VIP, box keys, gold, prizes), prize orders,
// show-offs, the daily login award, the WeiXin guide's VIP trial.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("store/getStores")]
		object GetStores(Request r)
		{
			return Ok(r.State.Seed.Goods);
		}

		/// <summary>The same catalogue (the old UI's store and VIP dialogs ask for it under this name).</summary>
		[Route("store/getPropStoreList")]
		object GetPropStoreList(Request r)
		{
			return Ok(r.State.Seed.Goods);
		}

		[Route("store/getPropShopDetail")]
		object GetPropShopDetail(Request r)
		{
			JObject g = r.State.Seed.Good(r.Int("goodId"));
			return g == null ? Fail(-6, "参数错误") : Ok(g);
		}

		/// <summary>The player's prize orders (GoodItem with orderId, send, sendInfo, applyDate, showOffStatus), newest first.</summary>
		[Route("store/getExchangeOrderList")]
		object GetExchangeOrderList(Request r)
		{
			return Ok(r.User.PrizeOrders.AsEnumerable().Reverse().Skip(r.Int("start")).Take(r.Int("count", 100)).ToList());
		}

		/// <summary>A VIP clamp (type 7): price in balance0; VIP level good for subType days.</summary>
		[Route("store/payVip")]
		object PayVip(Request r)
		{
			JObject g;
			Reply refusal = Spend(r, 7, out g);
			if (refusal != null) {
				return refusal;
			}
			r.User.GiveVip((int)g["good"], (int)g["subType"]);
			return Ok();
		}

		/// <summary>Box keys (type 4): price in balance0.</summary>
		[Route("store/payProp")]
		object PayProp(Request r)
		{
			JObject g;
			Reply refusal = Spend(r, 4, out g);
			if (refusal != null) {
				return refusal;
			}
			r.User.BoxKeys += (int)g["good"];
			return Ok(new { boxKey = r.User.BoxKeys });
		}

		/// <summary>Diamonds for gold (type 1): price off balance0, good onto balance1.</summary>
		[Route("store/transBalance")]
		object StoreTransBalance(Request r)
		{
			JObject g;
			Reply refusal = Spend(r, 1, out g);
			if (refusal != null) {
				return refusal;
			}
			r.User.Balance1 += (long)g["good"];
			return Ok(new { code = 0 });
		}

		/// <summary>Pays the good goodId of the type from balance0; the refusal when it is not that type (-6) or the balance is short (20).</summary>
		static Reply Spend(Request r, int type, out JObject g)
		{
			g = r.State.Seed.Good(r.Int("goodId"));
			if (g == null || (int)g["type"] != type) {
				return Fail(-6, "参数错误");
			}
			if (r.User.Balance0 < (double)g["price"]) {
				return Fail(20, "钱币不够了");
			}
			r.User.Balance0 -= (long)(double)g["price"];
			return null;
		}

		[Route("store/getPropBoxKey")]
		object GetPropBoxKey(Request r)
		{
			return Ok(new { boxKey = r.User.BoxKeys });
		}

		/// <summary>A box key opens a box: a prize of the seed's propBox (0 diamonds, 1 gold, 3 a toy), weighted.</summary>
		[Route("store/openPropBox")]
		object OpenPropBox(Request r)
		{
			Account a = r.User;
			if (a.BoxKeys <= 0) {
				return Fail(1, "没有宝箱钥匙了");
			}
			a.BoxKeys--;
			int roll = r.State.Random.Next(r.State.Seed.PropBox.Sum(p => p.Weight));
			CapsulePrize prize = r.State.Seed.PropBox.First(p => (roll -= p.Weight) < 0);
			if (prize.Type == 0) {
				a.Balance0 += prize.Num;
			} else if (prize.Type == 1) {
				a.Balance1 += prize.Num;
			} else {
				a.AddToy(prize.ToyId, 1);
			}
			return Ok(new { boxKey = a.BoxKeys, type = prize.Type, num = prize.Num, toyId = prize.ToyId });
		}

		/// <summary>A prize bought with diamonds: goodId is the award toy's good; its awardExchangeDiamond off balance0; a prize order.</summary>
		[Route("store/payAward")]
		object PayAward(Request r)
		{
			AwardToySeed at = r.State.Seed.AwardToys.FirstOrDefault(x => x.Good == r.Int("goodId"));
			if (at == null) {
				return Fail(-6, "参数错误");
			}
			if (r.User.Balance0 < at.Diamonds) {
				return Fail(20, "钻石不够了");
			}
			r.User.Balance0 -= at.Diamonds;
			return Ok(r.State.AddPrizeOrder(r.User, at.Good, null));
		}

		[Route("store/getShowOffList")]
		object GetShowOffList(Request r)
		{
			return Ok(r.State.ShowOffs.Skip(r.Int("start")).Take(r.Int("count", 30)).ToList());
		}

		/// <summary>A photo of a prize the player got (orderId): first on the show-off list, waiting for review (showOffStatus 0).</summary>
		[Route("store/showOff")]
		object ShowOff(Request r)
		{
			JObject order = r.User.PrizeOrders.FirstOrDefault(o => (string)o["orderId"] == r.Str("orderId"));
			if (order == null || string.IsNullOrEmpty(r.Str("iconUrl"))) {
				return Fail(-6, "参数错误");
			}
			order["showOffStatus"] = 0;
			r.State.ShowOffs.Insert(0, JObject.FromObject(new { id = (int)order["id"], orderId = r.Str("orderId"), type = (int)order["type"], status = 1,
				name = r.Str("goodName") ?? (string)order["name"], goodName = r.Str("goodName"), content = r.Str("content"), iconUrl = r.Str("iconUrl"),
				userUrl = r.Str("userUrl") ?? r.User.FigureUrl, vip = r.Int("vip"), showOffStatus = 0, applyDate = State.Now() }));
			return Ok();
		}

		/// <summary>Today's login award (the login award of day continueTimes), once a day: type 0 diamonds, else gold.</summary>
		[Route("store/getLoginAward")]
		object GetLoginAward(Request r)
		{
			Account a = r.User;
			LoginAwardSeed la = r.State.Seed.LoginAwards.FirstOrDefault(x => x.Day == a.ContinueTimes);
			if (a.AwardDay == State.Day(State.Now()) || la == null) {
				return Fail(1, "今天已经领过了");
			}
			if (la.Type == 0) {
				a.Balance0 += la.Num;
			} else {
				a.Balance1 += la.Num;
			}
			a.AwardDay = State.Day(State.Now());
			return Ok(new { day = la.Day, type = la.Type, num = la.Num });
		}

		/// <summary>The new player's guide is done (WeiXin step): VIP 3 for 24 hours.</summary>
		[Route("store/commitNewerGuide")]
		object StoreCommitNewerGuide(Request r)
		{
			r.User.ExtraStatus = 1;
			r.User.Vip = 3;
			r.User.VipExpire = State.Now() + 24L * 3600 * 1000;
			return Ok();
		}
	}
}
