// Part of the game-server stand-in: award/* — the prize cycles, the prizes (award toys) and exchanging toys for them, the player's toy map.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("award/loadAwardCycle")]
		object LoadAwardCycle(Request r)
		{
			return Ok(r.State.Seed.AwardCycles.Select(c => c.Json(r.State)).ToList());
		}

		[Route("award/getAwardToy")]
		object GetAwardToy(Request r)
		{
			AwardToySeed at = r.State.Seed.AwardToys.FirstOrDefault(x => x.Id == r.Int("awardToyId"));
			return at == null ? Fail(-6, "参数错误") : Ok(AwardToyJson(r, at));
		}

		/// <summary>Takes min of each needed toy from the player's toys for the prize (a prize order); code 1 when one is short.</summary>
		[Route("award/exchangeAward")]
		object ExchangeAward(Request r)
		{
			Account a = r.User;
			AwardToySeed at = r.State.Seed.AwardToys.FirstOrDefault(x => x.Id == r.Int("awardToyId"));
			if (at == null) {
				return Fail(-6, "参数错误");
			}
			if (at.Toys.Where((t, i) => a.ToyCount(t) < at.Mins[i]).Any()) {
				return Fail(1, "娃娃的数量不够");
			}
			for (int i = 0; i < at.Toys.Count; i++) {
				a.TakeToy(at.Toys[i], at.Mins[i], r.State);
			}
			r.State.AddPrizeOrder(a, at.Good, null);
			return Ok(AwardToyJson(r, at));
		}

		/// <summary>TeldalinAwardToy: the prize's good, and per needed toy N: toyN, awardToyN (Toy), minN, nowToyN (the player's count).</summary>
		static JObject AwardToyJson(Request r, AwardToySeed at)
		{
			JObject good = r.State.Seed.Good(at.Good);
			var o = new JObject { ["id"] = at.Id, ["good"] = at.Good, ["type"] = at.Type, ["status"] = at.Status, ["awardGoodUrl"] = at.IconUrl,
				["awardGoodName"] = at.Name, ["awardGoodDesc"] = at.Desc, ["awardDescUrl"] = at.DescUrl, ["awardExchangeDiamond"] = at.Diamonds,
				["awardGood"] = good };
			for (int i = 0; i < at.Toys.Count; i++) {
				JObject toy = r.State.Seed.Toy(at.Toys[i]).Json();
				toy["userToy"] = r.User.ToyCount(at.Toys[i]);
				o["toy" + i] = at.Toys[i];
				o["awardToy" + i] = toy;
				o["min" + i] = at.Mins[i];
				o["nowToy" + i] = r.User.ToyCount(at.Toys[i]);
			}
			return o;
		}

		/// <summary>Every toy, with how many the player has (userToy).</summary>
		[Route("award/loadUserToyMap")]
		object LoadUserToyMap(Request r)
		{
			return Ok(r.State.Seed.Toys.Select(t => {
				var o = t.Json();
				int n;
				r.User.Toys.TryGetValue(t.Id, out n);
				o["userToy"] = n;
				return o;
			}).ToList());
		}
	}
}
