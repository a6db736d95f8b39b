// The older UI (scene ScenesMain): the shell with its top bar and account strip, the settings dialog and its children,
// the QQ/Weibo sign-in, the dialogs, the first-run guide chain, the stored system message, toasts.
using System;
using System.IO;
using System.Linq;
using GameServer;
using static Screen;
using Xunit;
using ServerAccount = GameServer.Account;

/// <summary>
/// Drives the older ScenesMain UI through a scripted Player against an in-process Server, and
/// checks what the screen dump and the server's state show afterwards. Each test seeds an account
/// in server.State under its lock with PhoneAccount or QqAccount, signs in through the login
/// camera, and then sends messages, clicks and typed text to named objects. It waits after each
/// step so the scene can react before the next "dump". Server fields are read either inside
/// lock(server.State) or through server.Read. Some tests pass one player's data directory to a
/// later Player to check what a run leaves stored.
/// </summary>
public class OldUiTests : IDisposable
{
	/// <summary>
	/// PhoneAccount stores these credentials, with the password kept as its Md5 hash, and
	/// PhoneSignIn types them in by default.
	/// </summary>
	const string Phone = "13900000001", Password = "secret1";
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets its own server and
	/// State.
	/// </summary>
	readonly Server server = new Server();

	public OldUiTests()
	{
		// Started in the constructor so each test's Player has a server to reach; Dispose stops it
		// again.
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	/// <summary>A phone account with a password, past the guide unless asked; change it under the lock.</summary>
	ServerAccount PhoneAccount(bool isNew = false)
	{
		lock (server.State) {
			// The account is made with login type 12 and the phone as its login name; the tests
			// expect its nickname to show as the fixed prefix followed by the account id.
			ServerAccount a = server.State.NewAccount(12, Phone, null);
			a.Phone = Phone;
			// Stored as the Md5 of the plain text, the same form
			// ChangedPasswordWorksAtTheNextPhoneSignIn compares after a change.
			a.Password = Api.Md5(Password);
			// 0 leads the player into the first-run guide chain, and 1 skips it, as the two guide
			// tests at the end show.
			a.ExtraStatus = isNew ? 0 : 1;
			return a;
		}
	}

	/// <summary>Start on the old UI, sign in by phone and password (LoginNew's phone dialog).</summary>
	Player PhoneSignIn(string password = Password, string dataPath = null)
	{
		// With a null dataPath the player gets its own data directory; passing an earlier player's
		// DataPath lets this run see what that one stored.
		Player p = new Player(server, "ScenesMain", dataPath);
		p.Do("send LoginCamera showPhoneLogin");
		// The short wait lets the phone dialog's clone exist before text is typed into its inputs.
		p.Do("wait 0.1");
		p.Do("type PhoneLogin(Clone)/mGOIptPhone " + Phone);
		p.Do("type PhoneLogin(Clone)/mGOIptPasswd " + password);
		p.Do("send PhoneLogin(Clone) doLoginWithPhone");
		// Two seconds cover the sign-in round trip and the scene change, so the caller's first
		// dump already shows the main page or the refusal toast.
		p.Do("wait 2");
		return p;
	}

	static void Do(Player p, string send, float wait = 0.2f)
	{
		p.Do("send " + send);
		// Invariant culture writes 0.2 as "0.2" under any locale, never with a decimal comma.
		p.Do("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	// ---- the shell

	[Fact]
	public void ShellShowsTheAccountAndSwitchesContentByItsButtons()
	{
		ServerAccount a = PhoneAccount();
		lock (server.State) {
			a.Vip = 2;
			// A VIP level that expires a day from now, so the badge must be shown.
			a.VipExpire = State.Now() + 24L * 3600 * 1000;
		}
		using (Player p = PhoneSignIn()) {
			string d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			Assert.Equal("娃娃迷" + a.Id, Text(d, "mGOLblNickname"));
			// Level 1, 50 gold and 100 silver are the defaults of a fresh account.
			Assert.Equal("等级:1", Text(d, "mGOLblLvl"));
			Assert.Equal("50", Text(d, "mGOLblAccountGold"));
			Assert.Equal("100", Text(d, "mGOLblAccountSilver"));
			Assert.Matches(@"mGOTextrFigure \[[^\]]*\] texture=", d);
			Assert.Equal("huiyuanbiaoshi", Sprite(d, "mGOSprtVip"));
			Assert.True(Shows(d, "mGOBtnHelp") && Shows(d, "mGOBtnSetup") && Shows(d, "mGOSprtHomeLogo") && Shows(d, "mGOPanelBottom"));
			Assert.False(Shows(d, "mGOBtnHome") || Shows(d, "mGOBtnMyToy"));   // MainChoose's top bar

			Do(p, "ScenesMain onBtnHelpClick", 1.2f);   // the tops
			d = p.Do("dump");
			Assert.True(Shows(d, "NewTop(Clone)"));
			Assert.False(Shows(d, "MainChoose(Clone)"));
			Assert.Equal("new_top_title", Sprite(d, "mGOSprtTitle"));
			Assert.True(Shows(d, "mGOBtnHome") && Shows(d, "mGOBtnMyToy"));
			Assert.False(Shows(d, "mGOPanelBottom"));

			Do(p, "ScenesMain onBtnHomeClick", 1.2f);   // back along the stack
			d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			Assert.False(Shows(d, "NewTop(Clone)"));

			Do(p, "ScenesMain onBtnMyToyClick", 1.2f);
			d = p.Do("dump");
			Assert.True(Shows(d, "MyToyAndAward(Clone)"));
			Assert.Equal("my_toy_title", Sprite(d, "mGOSprtTitle"));

			// Settings opens as a dialog over the content; doClose must remove it again.
			Do(p, "ScenesMain onBtnSetupClick");
			Assert.True(Shows(p.Do("dump"), "SystemSetting(Clone)"));
			Do(p, "SystemSetting(Clone) doClose");
			Assert.False(Shows(p.Do("dump"), "SystemSetting(Clone)"));
		}
	}

	[Fact]
	public void VipBadgeOnlyWhileTheVipLasts()
	{
		ServerAccount a = PhoneAccount();
		lock (server.State) {
			a.Vip = 2;
			// The VIP level is still set, but it ran out one second ago, so only the expiry date
			// can hide the badge.
			a.VipExpire = State.Now() - 1000;
		}
		using (Player p = PhoneSignIn()) {
			string d = p.Do("dump");
			Assert.False(Shows(d, "mGOSprtVip"));
			Assert.Equal("娃娃迷" + a.Id, Text(d, "mGOLblNickname"));
		}
	}

	// ---- the settings dialog (SystemSetting) and its children

	const string Settings = "ScenesMain/mGOPanelDialog/SystemSetting(Clone)";

	[Fact]
	public void SettingsMusicAndSoundStayAndSwitchTheMusic()
	{
		PhoneAccount();
		string data;
		using (Player p = PhoneSignIn()) {
			// Kept so the second run below starts on the same stored preferences.
			data = p.DataPath;
			// Music plays by default before any switch is touched.
			Assert.Matches(@"ScenesMain \[[^\]]*\] playing=ui_bg", p.Do("dump"));
			Do(p, "ScenesMain onBtnSetupClick");
			// Both checkboxes are clicked through the dialog's full path under mGOPanelDialog.
			p.Do("click " + Settings + "/musicObj");
			p.Do("click " + Settings + "/soundObj");
			string d = p.Do("dump");
			// Turning the music off stops playback at once, not only at the next start.
			Assert.DoesNotMatch("playing=", d);
			Assert.Matches(@"musicObj \[[^\]]*\] checked=false", d);
			Assert.Matches(@"soundObj \[[^\]]*\] checked=false", d);
		}
		// Same data directory: the switch read back from storage keeps the music off from the
		// start and leaves the box unchecked.
		using (Player p = PhoneSignIn(Password, data)) {
			Assert.DoesNotMatch("playing=", p.Do("dump"));
			Do(p, "ScenesMain onBtnSetupClick");
			Assert.Matches(@"musicObj \[[^\]]*\] checked=false", p.Do("dump"));
		}
	}

	[Fact]
	public void FeedbackIsSentAndThanked()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = PhoneSignIn()) {
			Do(p, "ScenesMain onBtnSetupClick");
			Do(p, "SystemSetting(Clone) toFeedback");
			Do(p, "AdviceFeedback(Clone) sendFeedback");   // empty: nothing
			// An empty text sends nothing and leaves the dialog open.
			Assert.Empty(server.Read(() => server.State.Feedbacks));
			Assert.True(Shows(p.Do("dump"), "AdviceFeedback(Clone)"));
			p.Do("type AdviceFeedback(Clone)/mGOInputObj 娃娃很可爱，希望多一些机器");
			Do(p, "AdviceFeedback(Clone) sendFeedback", 0.3f);
			string d = p.Do("dump");
			Assert.Equal("谢谢您的反馈！", Text(d, "mGOLblToast"));
			Assert.True(Shows(d, "SystemSetting(Clone)"));
			// Single requires exactly one stored entry; each entry is a string array of the
			// account id followed by the text.
			string[] f = server.Read(() => server.State.Feedbacks.Single());
			Assert.Equal(a.Id.ToString(), f[0]);
			Assert.Equal("娃娃很可爱，希望多一些机器", f[1]);
		}
	}

	[Fact]
	public void AboutShowsTheDevicesVersion()
	{
		PhoneAccount();
		using (Player p = PhoneSignIn()) {
			Do(p, "ScenesMain onBtnSetupClick");
			Do(p, "SystemSetting(Clone) toUs");
			// The version label shows the version reported by the player's device settings.
			Assert.Equal("2.0.0", Text(p.Do("dump"), "mGOLblVersion"));
			Do(p, "AboutUs(Clone) doClose");
			Assert.True(Shows(p.Do("dump"), "SystemSetting(Clone)"));
		}
	}

	[Fact]
	public void AccountInfoShowsTheProfileAndChangesTheGender()
	{
		ServerAccount a = PhoneAccount();
		// Set before sign-in so the account dialog loads them from the server.
		lock (server.State) {
			a.ReceiverName = "张三";
			a.Address = "北京市海淀区";
		}
		using (Player p = PhoneSignIn()) {
			Do(p, "ScenesMain onBtnSetupClick");
			Do(p, "SystemSetting(Clone) toAccountInfoSetup", 0.5f);
			string d = p.Do("dump");
			Assert.Equal("娃娃迷" + a.Id, Text(d, "mGOLblNickname"));
			Assert.Equal(" ID:" + a.Id, Text(d, "mGOLblUserId"));
			Assert.Equal(Phone, Text(d, "mGOLabelPhoneNum"));
			// The password shows as eight asterisks and never as its value.
			Assert.Equal("********", Text(d, "mGOLabelPasswd"));
			Assert.Equal("张三", Text(d, "mGOLabelReceiver"));
			Assert.Equal("北京市海淀区", Text(d, "mGOLabelAddress"));
			// Boy is checked by default; on the server boy is 1 and girl is 0, as the checks below
			// read back.
			Assert.Matches(@"mGOCheckBoxBoy \[[^\]]*\] checked=true", d);

			p.Do("click AccountInfo(Clone)/mGOCheckBoxGirl");
			p.Do("wait 0.2");
			d = p.Do("dump");
			Assert.Matches(@"mGOCheckBoxBoy \[[^\]]*\] checked=false", d);
			Assert.Matches(@"mGOCheckBoxGirl \[[^\]]*\] checked=true", d);
			// The click alone saves the gender, with no separate save step.
			Assert.Equal(0, server.Read(() => a.Gender));
			p.Do("click AccountInfo(Clone)/mGOCheckBoxBoy");
			p.Do("wait 0.2");
			Assert.Equal(1, server.Read(() => a.Gender));

			Do(p, "AccountInfo(Clone) doClose");   // back to the settings it came from
			Assert.True(Shows(p.Do("dump"), "SystemSetting(Clone)"));
		}
	}

	[Fact]
	public void ReceiverAndAddressChange()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = PhoneSignIn()) {
			// ScenesMain can open the account dialog directly, without going through settings.
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			Do(p, "AccountInfo(Clone) changeReceiver");
			p.Do("type ChangeReceiver(Clone)/mGOInputObj 王五");
			// The half-second wait covers the save round trip before the next dialog opens.
			Do(p, "ChangeReceiver(Clone) ChangeRece", 0.5f);
			Do(p, "AccountInfo(Clone) changeAddress");
			p.Do("type ChangeAddress(Clone)/mGOInputObj 广州市天河区");
			Do(p, "ChangeAddress(Clone) ChangeAddr", 0.5f);
			string d = p.Do("dump");
			Assert.Equal("王五", Text(d, "mGOLabelReceiver"));
			Assert.Equal("广州市天河区", Text(d, "mGOLabelAddress"));
			lock (server.State) {
				Assert.Equal("王五", a.ReceiverName);
				Assert.Equal("广州市天河区", a.Address);
			}
		}
	}

	[Fact]
	public void ChangedPasswordWorksAtTheNextPhoneSignIn()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = PhoneSignIn()) {
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			Do(p, "AccountInfo(Clone) CheckPassword");
			p.Do("type ChangePwd(Clone)/mGOPwdInputObj 12345");   // under 6: refused
			Do(p, "ChangePwd(Clone) ChangePassword");
			// A refused password leaves the stored hash unchanged and the dialog open.
			Assert.Equal(Api.Md5(Password), server.Read(() => a.Password));
			Assert.True(Shows(p.Do("dump"), "ChangePwd(Clone)"));
			p.Do("type ChangePwd(Clone)/mGOPwdInputObj newpass6");
			// The longer wait covers the save, after which the dialog closes back to the account
			// info with a toast.
			Do(p, "ChangePwd(Clone) ChangePassword", 0.4f);
			string d = p.Do("dump");
			Assert.Equal("恭喜，密码设置成功", Text(d, "mGOLblToast"));
			Assert.True(Shows(d, "AccountInfo(Clone)"));
			Assert.Equal(Api.Md5("newpass6"), server.Read(() => a.Password));
		}
		using (Player p = PhoneSignIn()) {   // the old one
			string d = p.Do("dump");
			Assert.False(Shows(d, "MainChoose(Clone)"));
			// A refused sign-in stays on the login screen and shows the wrong-password toast.
			Assert.Equal("密码不对哦~", Text(d, "mGOLblToast"));
		}
		using (Player p = PhoneSignIn("newpass6")) {
			Assert.True(Shows(p.Do("dump"), "MainChoose(Clone)"));
		}
	}

	/// <summary>The device's QQ account, signed in before and past the guide, without a phone.</summary>
	ServerAccount QqAccount()
	{
		lock (server.State) {
			// Login type 11 with the device id as login name is what QqSignIn matches (see
			// QqSignInThroughTheWebBinding); a QQ binding and ExtraStatus 1 are added, and no
			// phone is set.
			ServerAccount a = server.State.NewAccount(11, "860000000000001", "QQ玩家");
			a.Bindings.Add(new ServerAccount.BindingInfo { Type = 11, Name = "QQ玩家" });
			a.ExtraStatus = 1;
			return a;
		}
	}

	Player QqSignIn(string dataPath = null)
	{
		Player p = new Player(server, "ScenesMain", dataPath);
		// The QQ button goes through the web binding page; two seconds cover it and the scene
		// change.
		Do(p, "LoginCamera qqLogin", 2f);
		return p;
	}

	[Fact]
	public void PhoneIsBoundByTheSmsCode()
	{
		ServerAccount a = QqAccount();
		using (Player p = QqSignIn()) {
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			Do(p, "AccountInfo(Clone) toBindPhone");
			p.Do("type ValidateCode(Clone)/mValidatePhone 13700000009");
			// Asking for a code hides the get-code button and stores the code on the account.
			Do(p, "ValidateCode(Clone) getValidateCode", 0.3f);
			string d = p.Do("dump");
			Assert.Equal("验证码短信已发送，如果10分钟还没收到，你可以尝试重新发送哦", Text(d, "mGOLblToast"));
			Assert.False(Shows(d, "mGetValidateBut"));
			string code = server.Read(() => a.SmsCode);   // what the SMS gateway stand-in printed
			Assert.Matches("^[0-9]{6}$", code);

			p.Do("wait 3");   // the toast
			p.Do("type ValidateCode(Clone)/mValidateCode " + code);
			// A right code binds the phone, closes the code dialog and refreshes the account
			// dialog's phone label.
			Do(p, "ValidateCode(Clone) validateCode", 0.5f);
			d = p.Do("dump");
			Assert.Equal("手机号码绑定成功!", Text(d, "mGOLblToast"));
			Assert.False(Shows(d, "ValidateCode(Clone)"));
			Assert.Equal("13700000009", Text(d, "mGOLabelPhoneNum"));   // the account dialog again
			Assert.Equal("13700000009", server.Read(() => a.Phone));
		}
	}

	[Fact]
	public void SmsCodeRefusals()
	{
		PhoneAccount();   // holds 13900000001
		ServerAccount a = QqAccount();
		using (Player p = QqSignIn()) {
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			Do(p, "AccountInfo(Clone) toBindPhone");
			p.Do("type ValidateCode(Clone)/mValidatePhone " + Phone);
			Do(p, "ValidateCode(Clone) getValidateCode", 0.3f);
			Assert.Equal("这个号码已经被使用了，换一个来绑定吧", Text(p.Do("dump"), "mGOLblToast"));   // code -9
			// A refused request stores no code on the account.
			Assert.Null(server.Read(() => a.SmsCode));

			p.Do("wait 3");
			p.Do("type ValidateCode(Clone)/mValidateCode 12345");
			Do(p, "ValidateCode(Clone) validateCode", 0.3f);
			Assert.Equal("验证码错误!", Text(p.Do("dump"), "mGOLblToast"));   // not 6 digits: not sent

			p.Do("wait 3");
			p.Do("type ValidateCode(Clone)/mValidatePhone 13700000009");
			Do(p, "ValidateCode(Clone) getValidateCode", 0.3f);
			p.Do("wait 3");
			// Always differs from the stored code: if the server chose "000000" the test types
			// "111111", otherwise it types "000000".
			string wrong = server.Read(() => a.SmsCode) == "000000" ? "111111" : "000000";
			p.Do("type ValidateCode(Clone)/mValidateCode " + wrong);
			Do(p, "ValidateCode(Clone) validateCode", 0.3f);
			string d = p.Do("dump");
			Assert.Equal("手机号码绑定失败!", Text(d, "mGOLblToast"));
			// After a failed check the get-code button is back and the account still has no phone.
			Assert.True(Shows(d, "mGetValidateBut"));
			Assert.Null(server.Read(() => a.Phone));
		}
	}

	[Fact]
	public void SwitchAccountGoesBackToTheLogin()
	{
		PhoneAccount();
		string data;
		using (Player p = PhoneSignIn()) {
			data = p.DataPath;
		}
		// Counted after the first run, so the second run must add exactly one session.
		int sessions = server.Read(() => server.State.Sessions.Count);
		using (Player p = new Player(server, "ScenesMain", data)) {   // the stored cookie signs in again, once
			p.Do("wait 1.5");
			Assert.Equal(sessions + 1, server.Read(() => server.State.Sessions.Count));
			Assert.True(Shows(p.Do("dump"), "MainChoose(Clone)"));
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			// Switching account returns to LoginCamera and drops the stored sign-in, so the third
			// run below stays on the login screen.
			Do(p, "AccountInfo(Clone) changeAccount", 1.2f);
			string d = p.Do("dump");
			Assert.True(Shows(d, "LoginCamera"));
			Assert.False(Shows(d, "MainChoose(Clone)") || Shows(d, "AccountInfo(Clone)"));
		}
		using (Player p = new Player(server, "ScenesMain", data)) {
			p.Do("wait 1.5");
			string d = p.Do("dump");
			Assert.True(Shows(d, "LoginCamera"));
			Assert.False(Shows(d, "MainChoose(Clone)"));
		}
	}

	// ---- QQ / Weibo sign-in through the web binding page

	[Fact]
	public void QqSignInThroughTheWebBinding()
	{
		using (Player p = QqSignIn()) {
			string d = p.Do("dump");
			Assert.True(Shows(d, "MainChoose(Clone)"));
			// A first QQ sign-in with no account yet creates one, found by login type 11 and the
			// device id.
			ServerAccount a = server.Read(() => server.State.Accounts.Values.Single());
			Assert.Same(a, server.Read(() => server.State.FindLogin(11, "860000000000001")));
			Assert.Equal(11, server.Read(() => a.Bindings.Single().Type));
			// With no nickname given, the label shows the login name.
			Assert.Equal("860000000000001", Text(d, "mGOLblNickname"));
		}
		using (Player p = QqSignIn()) {   // the same QQ account again
			Assert.True(Shows(p.Do("dump"), "MainChoose(Clone)"));
			// Signing in again with the same QQ account reuses it and creates no second account.
			Assert.Single(server.Read(() => server.State.Accounts.Values.ToList()));
		}
		using (Player p = new Player(server, "ScenesMain")) {
			// Weibo is login type 10, so the same device id makes a second account.
			Do(p, "LoginCamera sinaLogin", 2f);
			Assert.True(Shows(p.Do("dump"), "MainChoose(Clone)"));
			Assert.NotNull(server.Read(() => server.State.FindLogin(10, "860000000000001")));
			Assert.Equal(2, server.Read(() => server.State.Accounts.Count));
		}
	}

	[Fact]
	public void WebBindingRefusalIsToasted()
	{
		string device = Player.Device("imei", null);   // no device id: the page refuses
		// The fourth argument replaces the player's device settings.
		using (Player p = new Player(server, "ScenesMain", null, device)) {
			Do(p, "LoginCamera qqLogin", 1f);
			string d = p.Do("dump");
			Assert.Equal("绑定类型错误", Text(d, "mGOLblToast"));
			Assert.True(Shows(d, "LoginCamera"));
			Assert.Empty(server.Read(() => server.State.Accounts.Values.ToList()));
		}
	}

	// ---- dialogs

	[Fact]
	public void StoredSystemMessageIsShownAfterTheSignIn()
	{
		PhoneAccount();
		// The prefs file holds the message as a JSON string inside JSON, hence the doubled
		// escapes.
		string data = Directory.CreateTempSubdirectory("clawgame-").FullName;
		File.WriteAllText(Path.Combine(data, "playerprefs.json"),
			"{\"setting_mgr.new_sys_message\":\"{\\\"id\\\":7,\\\"msgType\\\":1,\\\"content\\\":\\\"周末双倍金币！\\\"}\"}");
		using (Player p = PhoneSignIn(Password, data)) {
			string d = p.Do("dump");
			Assert.True(Shows(d, "AlertText(Clone)"));
			Assert.Equal("周末双倍金币！", Text(d, "mLblContent"));
			Do(p, "AlertText(Clone) doClose", 0.1f);
			Assert.False(Shows(p.Do("dump"), "AlertText(Clone)"));
		}
		Assert.DoesNotContain("new_sys_message", File.ReadAllText(Path.Combine(data, "playerprefs.json")));   // shown once
	}

	[Fact]
	public void ToastClosesAfterItsTime()
	{
		PhoneAccount();
		using (Player p = PhoneSignIn()) {
			Do(p, "ScenesMain toAccountInfoSetup", 0.5f);
			Do(p, "AccountInfo(Clone) CheckPassword");
			p.Do("type ChangePwd(Clone)/mGOPwdInputObj newpass6");
			// After 2.5 s the toast still shows; one more second and it is gone.
			Do(p, "ChangePwd(Clone) ChangePassword", 2.5f);   // a 3 s toast
			Assert.Equal("恭喜，密码设置成功", Text(p.Do("dump"), "mGOLblToast"));
			p.Do("wait 1");
			Assert.False(Shows(p.Do("dump"), "Toast(Clone)"));
		}
	}

	// ---- the first-run guide chain

	[Fact]
	public void FirstRunGuideChainFollowsTheNewPlayer()
	{
		// isNew sets ExtraStatus 0, which starts the guide chain.
		PhoneAccount(true);
		using (Player p = PhoneSignIn()) {
			Assert.True(Shows(p.Do("dump"), "HomeGuide(Clone)"));   // ChooseMachine: a new player
			// Each guide step advances on a click on its black background.
			p.Do("click HomeGuide(Clone)/bg_black");
			p.Do("wait 0.4");
			string d = p.Do("dump");
			Assert.True(Shows(d, "FirstGuide(Clone)"));
			Assert.False(Shows(d, "HomeGuide(Clone)"));
			Do(p, "FirstGuide(Clone) toGoldMachine", 1.2f);
			d = p.Do("dump");
			Assert.True(Shows(d, "NewStyleLevelList(Clone)"));
			Assert.True(Shows(d, "BeforeSecondGuide(Clone)"));   // the gold machines' list
			p.Do("click BeforeSecondGuide(Clone)/bg_black");
			p.Do("wait 0.4");
			Assert.True(Shows(p.Do("dump"), "SecondGuide(Clone)"));
			p.Do("click SecondGuide(Clone)/bg_black");
			p.Do("wait 0.4");
			d = p.Do("dump");
			Assert.True(Shows(d, "ThirdGuide(Clone)"));
			Assert.False(Shows(d, "SecondGuide(Clone)"));
			// its button leads into the gold list's first machine
			Do(p, "ThirdGuide(Clone) toMachine", 5f);
			d = p.Do("dump");
			// The LevelCatcher manager shows the machine has loaded, and the next gold guide step
			// is already on screen.
			Assert.Contains("Manager [LevelCatcher", d);
			Assert.True(Shows(d, "CatcherLevelGoldGuide2"));
		}
	}

	[Fact]
	public void NoFirstRunGuideForAPlayerPastIt()
	{
		PhoneAccount();
		using (Player p = PhoneSignIn()) {
			Assert.False(Shows(p.Do("dump"), "HomeGuide(Clone)"));
			// toGoldMachine is sent to the clone under mGOPanelContent; a player past the guide
			// sees the gold list with no guide over it.
			Do(p, "mGOPanelContent/MainChoose(Clone) toGoldMachine", 1.2f);
			Assert.False(Shows(p.Do("dump"), "BeforeSecondGuide(Clone)"));
		}
	}
}
