// Part of the game-server stand-in: validate/* — sign-in (device, phone+password, token, 91, UC) and the login answer.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		const int TYPE_PHONE = 12, TYPE_91 = 13;

		/// <summary>type, username, password (md5), create: finds or (create=true) makes the account; a phone sign-in checks the password.</summary>
		[Route("validate/loginWithBinding", Public = true)]
		object LoginWithBinding(Request r)
		{
			int type = r.Int("type");
			string username = r.Str("username");
			string password = r.Str("password");
			if (string.IsNullOrEmpty(username)) {
				return Fail(-6, "参数错误");
			}
			Account a = r.State.FindLogin(type, username) ?? (type == TYPE_PHONE ? r.State.FindPhone(username) : null);
			if (a == null) {
				if (!r.Bool("create")) {
					return Fail(1000, "这个用户名还没注册呢");
				}
				a = r.State.NewAccount(type, username, null);
				if (type == TYPE_PHONE) {
					a.Phone = username;
					a.Password = password;
				}
			} else if (type == TYPE_PHONE && a.Password != password) {
				return Fail(1001, "密码不对哦~");
			}
			return LoginAnswer(r, a);
		}

		/// <summary>token: the JSESSIONID of an earlier sign-in (valid while the server runs).</summary>
		[Route("validate/loginWithToken", Public = true)]
		object LoginWithToken(Request r)
		{
			Account a = r.State.UserOf(r.Str("token"));
			return a == null ? Fail(5, "token错误") : LoginAnswer(r, a);
		}

		/// <summary>The 91 SDK signed the player in as uin.</summary>
		[Route("validate/loginWith91", Public = true)]
		object LoginWith91(Request r)
		{
			string uin = r.Str("uin");
			if (string.IsNullOrEmpty(uin)) {
				return Fail(-6, "参数错误");
			}
			Account a = r.State.FindLogin(TYPE_91, uin) ?? r.State.NewAccount(TYPE_91, uin, r.Str("nickname"));
			a.Uin91 = uin;
			return LoginAnswer(r, a);
		}

		/// <summary>The UC SDK stand-in's session id "uc-sid-UID" → {ucid: UID}; the game then signs in with type 15, username UID.</summary>
		[Route("validate/getUCID", Public = true)]
		object GetUCID(Request r)
		{
			string sid = r.Str("sid") ?? "";
			const string prefix = "uc-sid-";
			if (!sid.StartsWith(prefix) || sid.Length == prefix.Length) {
				return Fail(5, "token错误");
			}
			return Ok(new { ucid = sid.Substring(prefix.Length) });
		}

		/// <summary>
		/// LoginResult: data = the User fields + playInfo + cons; a new session (Set-Cookie).
		/// An app older than the seed's minClientVersion (the login's "version"): code 3 and the app's URL.
		/// </summary>
		Reply LoginAnswer(Request r, Account a)
		{
			State s = r.State;
			System.Version version;
			if (System.Version.TryParse(r.Str("version"), out version) && version < System.Version.Parse(s.Seed.MinClientVersion)) {
				return new Reply { code = 3, msg = "客户端版本过低，请下载新版本", appUrl = s.Seed.Config("appstore_url") };
			}
			a.LoggedIn(State.Now(), s.Seed.LoginAwards.Count);
			a.Location = System.Uri.UnescapeDataString(r.Str("location") ?? "");
			r.SignIn(a);
			JObject data = a.User();
			data["playInfo"] = a.PlayInfo(s);
			data["cons"] = JObject.FromObject(new {
				minPush = s.Seed.Pk.MinPush,
				pushMinInterval = s.Seed.Pk.PushMinInterval,
				levelList = s.Seed.Levels.Select(l => l.Json(s)),
				userLevelList = a.UserLevels.Select(u => u.Json(a, s)),
				accountInfo = a.AccountInfo(s),
				appStoreUrl = new { value = s.Seed.Config("appstore_url") },
				binding = a.BindingList(),
				guide = s.Seed.Guide.Select(g => new { index = g.Index, toyId = g.ToyId, levelType = g.LevelType, levelNum = g.LevelNum,
					toyNum = g.ToyNum, toyAssertUrl = s.Seed.Toy(g.ToyId).AssetUrl, toyIconUrl = s.Seed.Toy(g.ToyId).MidIconUrl }),
				loginAwards = s.Seed.LoginAwards.Select(la => new { day = la.Day, type = la.Type, num = la.Num, url = la.Url }),
				userLoginStatistics = a.LoginStatistics(),
				capsules = a.Capsules(s),
				silverBack = s.Seed.SilverBack.Notifications,
				assetInfo = s.Seed.AssetInfo
			}, Json);
			return Ok(data);
		}
	}
}
