// Part of the game-server stand-in: one API call (form, session, user) and the route attribute of the handlers.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>Marks a handler of <see cref="Api"/>: "service/api" for POST /api/service/api, or a GET path such as "bind/bind.jsp".</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class Route : Attribute
	{
		public string Path;
		/// <summary>Answered without a session (sign-in calls); otherwise a call without a valid session gets code 4.</summary>
		public bool Public;
		public Route(string path) { Path = path; }
	}

	/// <summary>The answer {"code":..,"msg":..,"data":..}.</summary>
	public class Reply
	{
		public int code;
		public string msg;
		public object data;
		public string appUrl;   // code 3 (client too old): where the new app is
	}

	public class Request
	{
		public Server Server;
		public State State;
		/// <summary>The form body (POST) or the query (GET). POST values arrive as sent: not URL-decoded.</summary>
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		/// <summary>The body as sent (a JSON body: the BestPay gateway).</summary>
		public string Body;
		/// <summary>The account of the JSESSIONID cookie, or null.</summary>
		public Account User;
		/// <summary>Set by <see cref="SignIn"/>: the new JSESSIONID the answer sets as a cookie.</summary>
		public string NewSession;

		public string Str(string key)
		{
			string v;
			return Form.TryGetValue(key, out v) ? v : null;
		}

		public int Int(string key, int def = 0)
		{
			int v;
			return int.TryParse(Str(key), out v) ? v : def;
		}

		public long Long(string key, long def = 0)
		{
			long v;
			return long.TryParse(Str(key), out v) ? v : def;
		}

		/// <summary>The client sends bools as "True"/"False".</summary>
		public bool Bool(string key)
		{
			return "true".Equals(Str(key), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Starts a session for the account: the answer carries Set-Cookie: JSESSIONID=id.</summary>
		public string SignIn(Account a)
		{
			NewSession = State.NewSession(a);
			User = a;
			return NewSession;
		}

		/// <summary>Splits k=v&amp;k=v on '&amp;' and then on the first '='; values are kept as they are.</summary>
		public static Dictionary<string, string> Parse(string text, bool decode)
		{
			var form = new Dictionary<string, string>();
			foreach (string part in (text ?? "").Split('&')) {
				if (part.Length == 0) {
					continue;
				}
				int eq = part.IndexOf('=');
				string k = eq < 0 ? part : part.Substring(0, eq);
				string v = eq < 0 ? "" : part.Substring(eq + 1);
				form[k] = decode ? Uri.UnescapeDataString(v.Replace('+', ' ')) : v;
			}
			return form;
		}
	}
}
