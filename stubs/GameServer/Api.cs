// Part of the game-server stand-in: the handlers' shared helpers (one Api.<Service>.cs file per service holds the routes).
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>
	/// The API. Each handler is <c>[Route("service/api")] object Name(Request r)</c>, runs under the state lock,
	/// and returns what is sent as JSON: usually <see cref="Ok"/> or <see cref="Fail"/>.
	/// </summary>
	public partial class Api
	{
		public static readonly JsonSerializer Json = JsonSerializer.Create(Server.JsonSettings);

		public static Reply Ok(object data = null)
		{
			return new Reply { code = 0, msg = "ok", data = data };
		}

		public static Reply Fail(int code, string msg)
		{
			return new Reply { code = code, msg = msg };
		}

		/// <summary>Lower-case hex md5 of the UTF-8 text, as the client's Md5.md5.</summary>
		public static string Md5(string text)
		{
			var sb = new StringBuilder();
			foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text))) {
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
