// Part of the game-server stand-in: stat/* — click statistics, recorded.
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("stat/onClickFeedback")]
		object OnClickFeedback(Request r)
		{
			return Record(r, "onClickFeedback");
		}

		[Route("stat/onClickGood")]
		object OnClickGood(Request r)
		{
			return Record(r, "onClickGood");
		}

		static Reply Record(Request r, string api)
		{
			r.State.Stats.Add(api + " " + string.Join(" ", r.Form.Select(kv => kv.Key + "=" + kv.Value)));
			return Ok();
		}
	}
}
