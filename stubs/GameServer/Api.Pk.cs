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

		/// <summary>SysConfig: where the PK socket listens.</summary>
		[Route("pk/getSysConfig")]
		object GetSysConfig(Request r)
		{
			return Ok(new { ip = "127.0.0.1", port = r.Server.PkPort });
		}
	}
}
