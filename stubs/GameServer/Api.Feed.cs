// Part of the game-server stand-in: feed/* — the latest prize exchanges of all players (the old UI's marquee).
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("feed/getGlobalExchangeFeed", Public = true)]   // the marquee runs on the sign-in page too
		object GetGlobalExchangeFeed(Request r)
		{
			return Ok(r.State.ExchangeFeed.AsEnumerable().Reverse().Take(20).ToList());
		}
	}
}
