// Part of the game-server stand-in: top/* — the top lists, computed from the accounts.
using System;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("top/loadToyTop")]
		object LoadToyTop(Request r)
		{
			return Top(r, 1, a => a.Toys.Values.Sum());
		}

		[Route("top/loadPayGoldTop")]
		object LoadPayGoldTop(Request r)
		{
			return Top(r, 2, a => a.PaidGold);
		}

		[Route("top/loadRewardExchangeTop")]
		object LoadRewardExchangeTop(Request r)
		{
			return Top(r, 3, a => a.Exchanges);
		}

		/// <summary>NewUserTop of the 20 best players by the measure; type 1 toys, 2 gold paid, 3 prizes exchanged.</summary>
		static Reply Top(Request r, int type, Func<Account, long> measure)
		{
			return Ok(r.State.Accounts.Values.OrderByDescending(measure).ThenBy(a => a.Id).Take(20).Select(a => new {
				user = a.User(), userId = a.Id, userName = a.Nickname, userFigure = a.FigureUrl, vip = a.Vip, vipExpire = a.VipExpire,
				type = type, totalToy = a.Toys.Values.Sum(), totalGold = a.PaidGold, totalExchange = a.Exchanges }).ToList());
		}
	}
}
