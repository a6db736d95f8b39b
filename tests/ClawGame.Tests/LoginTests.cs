// The program starts and a player logs in: the Start button (newer UI), the phone login and the auto login
// (older UI), the 91 and Xiaomi sign-in callbacks, no server, and the place sent with the login.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using GameServer;
using ServerAccount = GameServer.Account;
using Xunit;
using static Screen;

/// <summary>
/// Each test gets a new instance from xUnit and so its own Server, started here and stopped in
/// Dispose. Account counts, sessions and saved cookies therefore never carry over between tests;
/// the account-count asserts rely on this.
/// </summary>
public class LoginTests : IDisposable
{
	const string Imei = "860000000000001";   // the default device's IMEI: its device id
	readonly Server server = new Server();

	public LoginTests()
	{
		// The server has to be listening before any Player is made from it, because the player's
		// first screens already call it.
		server.Start();
	}

	public void Dispose()
	{
		// xUnit calls Dispose after each test, also after a failed assert, so the server is always
		// stopped.
		server.Stop();
	}

	/// <summary>A PlayerPrefs value the program saved in its data folder, or null.</summary>
	internal static string Pref(Player p, string key)
	{
		// The program keeps its PlayerPrefs as one JSON object in this file in the player's data
		// folder. A missing file or a missing key both give null.
		string file = Path.Combine(p.DataPath, "playerprefs.json");
		JsonElement v;
		if (!File.Exists(file) || !JsonDocument.Parse(File.ReadAllText(file)).RootElement.TryGetProperty(key, out v)) {
			return null;
		}
		// String values come back without their quotes. Numbers and other kinds come back as their
		// JSON text, so a pref saved as the number 1 reads "1".
		return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
	}

	/// <summary>The older UI's phone login dialog: the phone and the password typed, the login button.</summary>
	static void PhoneLogin(Player p, string phone, string password)
	{
		// The dialog is opened by a message, not a click. The short wait lets it appear before the
		// fields are typed into.
		p.Do("send LoginCamera showPhoneLogin");
		p.Do("wait 0.2");
		p.Do("type mGOIptPhone " + phone);
		// A null password leaves the field empty, which the empty-field test uses.
		if (password != null) {
			p.Do("type mGOIptPasswd " + password);
		}
		p.Do("send PhoneLogin(Clone) doLoginWithPhone");
		// One second is given for the login request and its answer.
		p.Do("wait 1");
	}

	[Fact]
	public void StartShowsTheStartPage()
	{
		using (Player p = new Player(server)) {
			// Nothing is pressed here: the newer UI's start page is up right after the program
			// starts.
			Assert.Contains("StartPage [StartPage", p.Do("dump"));
		}
	}

	[Fact]
	public void StartButtonSignsInTheDeviceAccountAndTheNextStartSignsInTheSameOne()
	{
		// The account the Start button should reach is made beforehand. It gets its own balance
		// and experience so the main page can be matched against it.
		ServerAccount a = server.Read(() => server.State.NewAccount(15, "device-account-1", null));
		// Account fields are changed under the lock on State because the server's request threads
		// use the same objects.
		lock (server.State) {
			a.Balance1 = 345;
			a.ExpLevel = 2;
			a.Exp = 150;
		}
		string data;
		using (Player p = new Player(server)) {
			data = p.DataPath;
			// On a fresh data folder the first press shows the two-panel guide, not the main page.
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			string d = p.Do("dump");
			Assert.True(Shows(d, "StartPageGuide2(Clone)"));
			Assert.True(Shows(d, "mGOPanel1"));
			p.Do("send StartPageGuide2(Clone) startPage1");
			p.Do("wait 0.2");
			Assert.True(Shows(p.Do("dump"), "mGOPanel2"));
			p.Do("send StartPageGuide2(Clone) startPageGuide2");
			p.Do("wait 0.2");
			Assert.False(Shows(p.Do("dump"), "StartPageGuide2(Clone)"));

			// With the guide closed, a second press signs in and opens the main page.
			p.Do("send StartPage onBtnStart");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "MainPage(Clone)"));
			Assert.Equal("345", Text(d, "mGOLblJinbiCount"));
			// The shown level is one above ExpLevel: 2 is shown as "3".
			Assert.Equal("3", Text(d, "mGOLblLevelCount"));
			Assert.Equal("150/300", Text(d, "mGOLblExpCount"));
		}
		// The guide-seen flag is saved as the number 1. The next run with this folder reads it and
		// skips the guide.
		Assert.Contains("\"StartPage_StartPage2\":1", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
		// again, with the same data folder: the guide was seen, the Start button leads to the main page of the same account
		using (Player p = new Player(server, "Main2", data)) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			string d = p.Do("dump");
			Assert.False(Shows(d, "StartPageGuide2(Clone)"));
			Assert.True(Shows(d, "MainPage(Clone)"));
			Assert.Equal("345", Text(d, "mGOLblJinbiCount"));
		}
		// Both runs used the same server account, and no second account was made.
		Assert.Equal(1, server.Read(() => server.State.Accounts.Count));
	}

	[Fact]
	public void PhoneLoginOpensTheMachinesAndTheNextStartLogsInWithTheSavedCookie()
	{
		string data;
		// "ScenesMain" starts the older UI, whose first screen is the login camera.
		using (Player p = new Player(server, "ScenesMain")) {
			data = p.DataPath;
			Assert.True(Shows(p.Do("dump"), "LoginCamera"));
			PhoneLogin(p, "13900000002", "secret1");
			string d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			Assert.Equal("100", Text(d, "mGOLblAccountSilver"));
		}
		// The phone login made this account. The server keeps the MD5 of the password, not the
		// text.
		ServerAccount a = server.Read(() => server.State.FindPhone("13900000002"));
		Assert.Equal(Api.Md5("secret1"), a.Password);

		using (Player p = new Player(server, "ScenesMain", data)) {
			// No input is given: the second start logs in by itself with the cookie saved in the
			// data folder.
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			Assert.Equal(a.Nickname, Text(d, "mGOLblNickname"));
			// The saved Cookie pref is a session that the server maps back to the very same
			// account object.
			Assert.Same(a, server.Read(() => server.State.UserOf(Pref(p, "Cookie"))));
		}
		Assert.Equal(1, server.Read(() => server.State.Accounts.Count));
	}

	[Fact]
	public void PhoneLoginSendsNothingWithAnEmptyFieldAndStaysWithTheServersMessageOnAWrongPassword()
	{
		ServerAccount a = server.Read(() => server.State.NewAccount(12, "13900000003", null));
		lock (server.State) {
			a.Phone = "13900000003";
			a.Password = Api.Md5("secret1");
		}
		using (Player p = new Player(server, "ScenesMain")) {
			// With the password field empty, nothing is sent. The dialog stays, and LastLoginDate
			// stays 0 because the server never saw a login.
			PhoneLogin(p, "13900000003", null);
			Assert.True(Shows(p.Do("dump"), "PhoneLogin(Clone)"));
			Assert.Equal(0L, server.Read(() => a.LastLoginDate));

			// The same dialog is used again, now with a wrong password, so this time a request is
			// made.
			p.Do("type mGOIptPasswd wrong");
			p.Do("send PhoneLogin(Clone) doLoginWithPhone");
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.Equal("密码不对哦~", Text(d, "mGOLblToast"));
			Assert.True(Shows(d, "LoginCamera"));
			Assert.False(Shows(d, "MainChoose(Clone)"));
			Assert.Contains("mGOIptPhone [UIInput] input=\"13900000003\"", d);   // the dialog again, the phone kept
			// A failed login saves no cookie, so the next start would not log in by itself.
			Assert.Null(Pref(p, "Cookie"));
		}
		Assert.Equal(0L, server.Read(() => a.LastLoginDate));
	}

	[Fact]
	public void NinetyOneAndXiaomiSignInCallbacksLogIn()
	{
		using (Player p = new Player(server, "ScenesMain")) {
			// The 91 sign-in result is given as the JSON the callback receives. Its uin becomes
			// the login id on the server.
			p.Do("send LoginCamera CallbackBaseInfo {\"uin\":\"91000123\",\"nickName\":\"nd91user\",\"checkSum\":\"c\",\"sessionId\":\"s-1\"}");
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			Assert.Equal("nd91user", Text(d, "mGOLblNickname"));
		}
		Assert.Equal("91000123", server.Read(() => server.State.FindLogin(13, "91000123").Uin91));

		using (Player p = new Player(server)) {
			// The Xiaomi sign-in goes through the newer UI's start page, with the id as the
			// message argument.
			p.Do("send StartPage onLoginXiaomi mi-778899");
			p.Do("wait 1");
			Assert.True(Shows(p.Do("dump"), "StartPageGuide2(Clone)"));   // signed in: a new user's guide
		}
		Assert.NotNull(server.Read(() => server.State.FindLogin(16, "mi-778899")));
	}

	[Fact]
	public void AnAppOlderThanTheServersMinimumIsAskedToUpdate()
	{
		// Player.Device builds device settings. Here the version name is below the server's
		// minimum.
		string old = Player.Device("versionName", "1.9.9");
		using (Player p = new Player(server, "ScenesMain", null, old)) {
			PhoneLogin(p, "13900000004", "secret1");
			string d = p.Do("dump");
			Assert.Equal("客户端版本过低，请下载新版本", Text(Block(d, "Confirm(Clone)"), "hintLabel"));
			Assert.False(Shows(d, "MainChoose(Clone)"));
			// Confirming the update dialog ends the application.
			Assert.Contains("[application] quit", p.Do("click Confirm(Clone)"));   // update: the app's page, and the app ends
		}
		// the newer UI's start page drops the answer: no retry, no main page
		using (Player p = new Player(server, "Main2", null, old)) {
			string d = Do(p, "send StartPage onBtnStart", "wait 1.5", "dump");
			// Split gives one more piece than there are matches, so 2 means the login URL was
			// called exactly once.
			Assert.Equal(2, d.Split("OnStart:" + server.ApiUrl + "validate/loginWithBinding").Length);
			Assert.False(Shows(d, "MainPage(Clone)"));
			Assert.Null(Pref(p, "Cookie"));
		}
	}

	[Fact]
	public void WithNoServerTheStartButtonEndsInTheAlertAfterTheRetries()
	{
		// FreePort gives a port nothing listens on, so every request fails to connect.
		using (Player p = new Player("http://127.0.0.1:" + Server.FreePort() + "/")) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			string d = p.Do("dump");
			Assert.Equal("连接服务器失败，请稍后重试～", Text(d, "mGOLblContent"));
			Assert.False(Shows(d, "MainPage(Clone)"));
		}
	}

	[Fact]
	public void ALoginAnswerWithoutTheSessionCookieIsAFailure()
	{
		int port = Server.FreePort();
		// The listener thread writes into asked while the test thread reads it later, hence a
		// concurrent queue.
		ConcurrentQueue<string> asked = new ConcurrentQueue<string>();
		using (HttpListener l = new HttpListener()) {
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			l.Start();
			// This loop answers every request, whatever its path, with the same body. That body
			// has code 0 and user data but no session cookie.
			Task.Run(delegate {
				byte[] answer = Encoding.UTF8.GetBytes("{\"code\":0,\"msg\":\"ok\",\"data\":{\"ucid\":\"u1\",\"id\":1,\"nickname\":\"n\"}}");
				while (true) {
					HttpListenerContext ctx;
					try {
						ctx = l.GetContext();
					} catch (Exception) {
						return;
					}
					asked.Enqueue(ctx.Request.Url.AbsolutePath);
					ctx.Response.OutputStream.Write(answer, 0, answer.Length);
					ctx.Response.Close();
				}
			});
			using (Player p = new Player("http://127.0.0.1:" + port + "/")) {
				p.Do("send StartPage onBtnStart");
				p.Do("wait 1.5");
				string d = p.Do("dump");
				Assert.Equal("连接服务器失败，请稍后重试～", Text(d, "mGOLblContent"));
				Assert.Null(Pref(p, "Cookie"));
			}
		}
		Assert.Equal(6, asked.Count(a => a == "/api/validate/loginWithBinding"));   // the UC account, then 5 device retries
	}

	[Fact]
	public void AnAnswerWithCode4SignsTheDeviceInAgain()
	{
		using (Player p = new Player(server)) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			// The sessions are cleared under the lock, after the first login, so the cookie the
			// program holds is no longer known.
			lock (server.State) {
				server.State.Sessions.Clear();   // the server forgot the session
			}
			// The next call with the stale cookie gets code 4. The device is then signed in again
			// by its IMEI, and the new cookie maps to that account.
			p.Do("send StartPage enterMainPage");
			p.Do("wait 1");
			ServerAccount device = server.Read(() => server.State.FindLogin(14, Imei));
			Assert.NotNull(device);
			Assert.Same(device, server.Read(() => server.State.UserOf(Pref(p, "Cookie"))));
		}
	}

	[Fact]
	public void TheDevicesPlaceIsLookedUpSavedAndSentWithTheLogin()
	{
		// The coordinates go in through the device settings. The place found for them is saved as
		// a pref and sent to the server.
		using (Player p = new Player(server, "Main2", null, Player.Device("latitude", 23.13, "longitude", 113.26))) {
			p.Do("send StartPage onBtnStart");
			p.Do("wait 1.5");
			Assert.Equal("中国,广东省,广州市", Pref(p, "setting_mgr.location"));
		}
		Assert.Equal("中国,广东省,广州市", server.Read(() => server.State.FindLogin(15, "device-account-1").Location));
	}
}
