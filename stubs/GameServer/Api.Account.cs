// Part of the game-server stand-in: account/* — balances and the free coins top-up ("silver back").
namespace GameServer
{
	public partial class Api
	{
		/// <summary>The signed-in player's Account (the id parameter is the client's own).</summary>
		[Route("account/getAccount")]
		object GetAccount(Request r)
		{
			return Ok(r.User.AccountInfo(r.State));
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
