// Part of the game-server stand-in: GET bind/bind.jsp, the QQ/Weibo sign-in service's web page (signs in or binds an account).
namespace GameServer
{
	public partial class Api
	{
		const int TYPE_WEIBO = 10, TYPE_OPEN_QQ = 11;

		/// <summary>
		/// The page the device's web view opens (Constants.Binding.getBindingUrl). The QQ/Weibo account is the device's configured
		/// one: the query's "account" (and "name") when the device stand-in adds them, else the deviceId.
		/// create=1 binds it to user_id (Setup2); otherwise it signs in (a new account the first time) and hands the game a
		/// session id as "cookie" (LoginNew.LoginEnd then calls validate/loginWithToken with it).
		/// </summary>
		[Route("bind/bind.jsp", Public = true)]
		object BindPage(Request r)
		{
			int type = r.Int("type");
			string who = r.Str("account") ?? r.Str("deviceId");
			string name = r.Str("name") ?? who;
			if ((type != TYPE_WEIBO && type != TYPE_OPEN_QQ) || string.IsNullOrEmpty(who)) {
				return Fail(11, "绑定类型错误");
			}
			Account holder = r.State.FindLogin(type, who);
			if (r.Str("create") == "1") {
				Account a;
				if (!r.State.Accounts.TryGetValue(r.Long("user_id"), out a)) {
					return Fail(1000, "这个用户名还没注册呢");
				}
				if (holder != null && holder != a) {
					return Fail(2001, "这个账号已经绑定了别的用户");
				}
				Bind(r.State, a, type, who, name);
				return new { code = 0, msg = "绑定成功", type = type, data = a.User() };
			}
			if (holder == null) {
				holder = r.State.NewAccount(type, who, name);
				Bind(r.State, holder, type, who, name);
			}
			return new { code = 0, msg = "ok", type = type, cookie = r.State.NewSession(holder), data = holder.User() };
		}

		static void Bind(State s, Account a, int type, string who, string name)
		{
			a.Bindings.RemoveAll(b => b.Type == type);
			a.Bindings.Add(new Account.BindingInfo { Type = type, Name = name });
			s.AddLogin(type, who, a);
		}
	}
}
