// Part of the game-server stand-in: config/* — the seed's configs (user_level, appstore_url, get_coin_str, texts).
namespace GameServer
{
	public partial class Api
	{
		[Route("config/getConfigByName", Public = true)]
		object GetConfigByName(Request r)
		{
			string value = r.State.Seed.Config(r.Str("name") ?? "");
			return value == null ? Fail(1, "没有这个配置") : Ok(new { name = r.Str("name"), value = value });
		}

		/// <summary>Each text list goes as a JSON array string.</summary>
		[Route("config/loadConfigs", Public = true)]
		object LoadConfigs(Request r)
		{
			Seed s = r.State.Seed;
			return Ok(new { weiboInviteTexts = s.Config("weiboInviteTexts"), smsInviteTexts = s.Config("smsInviteTexts"),
				loadingTexts = s.Config("loadingTexts") });
		}
	}
}
