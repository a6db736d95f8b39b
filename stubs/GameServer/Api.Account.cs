// Part of the game-server stand-in: account/* — balances, the free coins top-up ("silver back"), the daily exchange, PK stakes, VIP count.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		/// <summary>The signed-in player's Account (the id parameter is the client's own).</summary>
		[Route("account/getAccount")]
		object GetAccount(Request r)
		{
			Refill(r.User, r.State.Seed.SilverBack);
			return Ok(r.User.AccountInfo(r.State));
		}

		/// <summary>
		/// The gold coins' refill (UpdateCountDown counts it on the client): below maxReturnNum, returnNum every interval
		/// from ReturnSilverDate, up to maxReturnNum; at the top the count starts again from now.
		/// </summary>
		public static void Refill(Account a, SilverBackSeed sb)
		{
			long now = State.Now();
			if (a.Balance1 >= sb.MaxReturnNum || a.ReturnSilverDate == 0) {
				a.ReturnSilverDate = now;
			}
			for (; a.Balance1 < sb.MaxReturnNum && now - a.ReturnSilverDate >= sb.Interval; a.ReturnSilverDate += sb.Interval) {
				a.Balance1 = System.Math.Min(sb.MaxReturnNum, a.Balance1 + sb.ReturnNum);
			}
		}

		[Route("account/canGetSilverBack")]
		object CanGetSilverBack(Request r)
		{
			return SilverBackRefusal(r) ?? Ok();
		}

		/// <summary>While the gold coins (balance1) are below the seed's "below", once an interval: balance1 += num.</summary>
		[Route("account/getSilverBack")]
		object GetSilverBack(Request r)
		{
			Reply refusal = SilverBackRefusal(r);
			if (refusal != null) {
				return refusal;
			}
			SilverBackSeed sb = r.State.Seed.SilverBack;
			r.User.Balance1 += sb.Num;
			r.User.LastSilverBack = State.Now();
			return Ok(new { silverBackNum = sb.Num });
		}

		/// <summary>The old UI's exchange (type 1): as store/transBalance, once a day (code 13).</summary>
		[Route("account/transBalance")]
		object AccountTransBalance(Request r)
		{
			if (r.User.TransDay == State.Day(State.Now())) {
				return Fail(13, "每天只能兑换一次");
			}
			JObject g;
			Reply refusal = Spend(r, 1, out g);
			if (refusal != null) {
				return refusal;
			}
			r.User.Balance1 += (long)g["good"];
			r.User.TransDay = State.Day(State.Now());
			return Ok(new { code = 0 });
		}

		/// <summary>How many players are VIP now (the count parameter, what the client adds on its side, is not stored).</summary>
		[Route("account/getVipCount")]
		object GetVipCount(Request r)
		{
			return Ok(new { vipCount = r.State.Accounts.Values.Count(a => a.IsVip) });
		}

		/// <summary>A PK won: money diamonds (balance0).</summary>
		[Route("account/addExpense")]
		object AddExpense(Request r)
		{
			r.User.Balance0 += r.Long("money");
			return Ok();
		}

		/// <summary>A PK lost: money diamonds (balance0); code 20 when short.</summary>
		[Route("account/decreaseExpense")]
		object DecreaseExpense(Request r)
		{
			if (r.User.Balance0 < r.Long("money")) {
				return Fail(20, "钱币不够了");
			}
			r.User.Balance0 -= r.Long("money");
			return Ok();
		}

		static Reply SilverBackRefusal(Request r)
		{
			SilverBackSeed sb = r.State.Seed.SilverBack;
			if (r.User.Balance1 >= sb.Below) {
				return Fail(1, "金币还够用哦");
			}
			if (State.Now() - r.User.LastSilverBack < sb.Interval) {
				return Fail(5001, "领取时间还没有到");
			}
			return null;
		}
	}
}
