// Part of the game-server stand-in: store/* — the goods catalogue, show-offs, the daily login award, the WeiXin guide's VIP trial.
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("store/getStores")]
		object GetStores(Request r)
		{
			return Ok(r.State.Seed.Goods);
		}

		[Route("store/getShowOffList")]
		object GetShowOffList(Request r)
		{
			return Ok(r.State.ShowOffs.Skip(r.Int("start")).Take(r.Int("count", 30)).ToList());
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
