// Part of the game-server stand-in: award/* — the prize cycles and the player's toy map.
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("award/loadAwardCycle")]
		object LoadAwardCycle(Request r)
		{
			return Ok(r.State.Seed.AwardCycles.Select(c => c.Json(r.State)).ToList());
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
