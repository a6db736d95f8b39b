// Part of the game-server stand-in: pk/* — the player's PK record, the PK machines, the PK socket's address.
namespace GameServer
{
	public partial class Api
	{
		[Route("pk/getPKInfo")]
		object GetPKInfo(Request r)
		{
			Account a = r.User;
			return Ok(new { id = a.Id, type = 0, userId = a.Id, userName = a.Nickname, figureUrl = a.FigureUrl, win = a.PkWin, lose = a.PkLose });
		}

		[Route("pk/loadCatcher")]
		object LoadCatcher(Request r)
		{
			return Ok(r.State.Seed.Pk.Catchers);
		}

		/// <summary>PlayCatcherResult: the stake (type 0 diamonds in balance0, 1 gold in balance1) must be in the balance; where the PK socket listens.</summary>
		[Route("pk/playCatcher")]
		object PlayCatcher(Request r)
		{
			long money = r.Long("money");
			if ((r.Int("type") == 0 ? r.User.Balance0 : r.User.Balance1) < money) {
				return Fail(20, "钱币不够了");
			}
			return Ok(new { ip = "127.0.0.1", port = r.Server.PkPort });
		}

		/// <summary>SysConfig: where the PK socket listens.</summary>
		[Route("pk/getSysConfig")]
		object GetSysConfig(Request r)
		{
			return Ok(new { ip = "127.0.0.1", port = r.Server.PkPort });
		}
	}
}
