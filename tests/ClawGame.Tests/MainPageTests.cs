// The newer UI (scene Main2) after the sign-in: the main page, free coins, the capsule machine, the daily login award,
// the settings/profile page, the new-user guides, the native side's messages (MessageReceiver).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using ServerAccount = GameServer.Account;
using static Screen;
using Xunit;

/// <summary>
/// Tests the scene after sign-in by driving a Player client with text commands against an
/// in-process Server. Each test sets account state under the server.State lock, signs in, then
/// checks the client's dump text and the server's stored values.
/// </summary>
public class MainPageTests : IDisposable
{
	/// <summary>
	/// Path of the main page in the dump; most send commands name this object and a method on it.
	/// </summary>
	const string Main = "ScenesManager2/panelContainer/MainPage(Clone)";
	/// <summary>
	/// xUnit makes a new instance for every test, so each test gets its own server and no state
	/// carries over between tests.
	/// </summary>
	readonly Server server = new Server();

	public MainPageTests()
	{
		// Started here and stopped in Dispose, so every test runs against a live server.
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	/// <summary>The device's UC account, made before the sign-in as a player who has done the guide and taken today's login award; change it under the lock.</summary>
	ServerAccount Existing()
	{
		// ExtraStatus 1 marks the guide as done, and AwardDay set to today stops the login award
		// dialog from appearing, so sign-in lands on a plain main page. The account is returned so
		// a test can change it later.
		lock (server.State) {
			ServerAccount a = server.State.NewAccount(15, "device-account-1", null);
			a.ExtraStatus = 1;
			a.AwardDay = State.Day(State.Now());   // today's login award taken
			return a;
		}
	}

	/// <summary>Start, the Start button; a player past the guide lands on the main page, a new one on the StartPage guide.</summary>
	Player SignIn(string dataPath = null)
	{
		// A data path reuses the saved prefs of an earlier client, which the guide and music tests
		// need; null starts with fresh ones.
		Player p = new Player(server, "Main2", dataPath);
		PressStart(p);
		return p;
	}

	// ---- the main page

	[Fact]
	public void MainPageShowsTheAccountAndOpensWhatItsButtonsSay()
	{
		// The assertions below read the account's starting values from the dump: 100 gold, level 1
		// with 0 of 100 exp, and 50 diamonds on the capsule panel.
		Existing();
		using (Player p = SignIn()) {
			string d = p.Do("dump");
			Assert.Equal("100", Text(d, "mGOLblJinbiCount"));
			Assert.Equal("1", Text(d, "mGOLblLevelCount"));
			Assert.Equal("0/100", Text(d, "mGOLblExpCount"));
			Assert.True(Shows(d, "mGOPanelAward"));

			// The arrows move across three panels in order: award, PK, capsule. Each move is
			// animated, so the wait lets it finish before the dump.
			p.Do("send " + Main + " arrowRightClicked");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "mGOPanelPk"));
			Assert.False(Shows(d, "mGOPanelAward"));
			p.Do("send " + Main + " arrowRightClicked");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "mGOPanelCapsule"));
			// The diamond count comes from the account; the price of 10 beside it is the first
			// capsule's.
			Assert.Equal("50", Text(d, "mGOPanelCapsuleCoin"));   // diamonds
			Assert.Equal("10", Text(d, "mGoSpritePrice1"));
			p.Do("send " + Main + " arrowLeftClicked");
			p.Do("wait 0.5");
			p.Do("send " + Main + " arrowLeftClicked");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "mGOPanelAward"));

			// Each store button opens the same GameStore dialog on a different tab. The tab that
			// was chosen is read from the sprite on that tab's button.
			p.Do("send " + Main + " toAwaydCenter");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "AwardCenter(Clone)"));
			p.Do("send AwardCenter(Clone) back");
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.3");
			d = p.Do("dump");
			Assert.True(Shows(d, "GameStore(Clone)"));
			// The regex skips the button's bracketed attributes and captures the first sprite
			// value that follows them.
			Assert.Equal("label-diamond-2", Regex.Match(d, @"rmbSpriteButton \[[^\]]*\] sprite=(\S+)").Groups[1].Value);
			p.Do("send GameStore(Clone) back");
			p.Do("send " + Main + " toStoreGold");
			p.Do("wait 0.3");
			d = p.Do("dump");
			Assert.Equal("label-species-2", Regex.Match(d, @"goldSpriteButton \[[^\]]*\] sprite=(\S+)").Groups[1].Value);
			p.Do("send GameStore(Clone) back");
			p.Do("send " + Main + " gotoBuyCatcher");   // the machines' corner
			p.Do("wait 0.3");
			Assert.Equal("label-clamp-2", Regex.Match(p.Do("dump"), @"jiaziSpriteButton \[[^\]]*\] sprite=(\S+)").Groups[1].Value);
			p.Do("send GameStore(Clone) back");
			// Opens the capsule rules dialog, which doClose shuts.
			p.Do("send " + Main + " gotoGuize");
			p.Do("wait 0.1");
			Assert.True(Shows(p.Do("dump"), "CapsuleGuizeDialog(Clone)"));
			p.Do("send CapsuleGuizeDialog(Clone) doClose");
			p.Do("wait 0.3");

			// Going to the machine changes scene, so the loading scene is what the dump shows.
			p.Do("send " + Main + " toMachine");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "LoadingScene"));
		}
	}

	[Fact]
	public void PkWantsAQqOrWeiboBindingUnlessTheGuideRuns()
	{
		// Three sign-ins against the same account. With no binding, PK is refused with a toast and
		// the settings page opens. With a type 10 binding, PK opens. With no binding but the guide
		// not yet done, PK opens as well.
		ServerAccount a = Existing();
		using (Player p = SignIn()) {
			p.Do("send " + Main + " gotoPK");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("请先绑定一个社交账号！", Text(d, "mGOLblToast"));
			Assert.True(Shows(d, "LoginCamera"));   // Setup2
			Assert.False(Shows(d, "ChoosePKDialog2(Clone)"));
		}
		// The account's bindings are changed between sessions, under the lock, while no client is
		// signed in.
		lock (server.State) {
			a.Bindings.Add(new ServerAccount.BindingInfo { Type = 10, Name = "微博用户" });
		}
		using (Player p = SignIn()) {
			p.Do("send " + Main + " gotoPK");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.True(Shows(d, "ChoosePKDialog2(Clone)"));
			Assert.Null(Text(d, "mGOLblToast"));
		}
		lock (server.State) {
			a.Bindings.Clear();
			a.ExtraStatus = 0;   // new: the guide leads to PK
		}
		using (Player p = SignIn()) {
			// A new player first lands on the StartPage guide, so EnterMainPage is needed to reach
			// the main page.
			EnterMainPage(p);
			p.Do("send " + Main + " gotoPK");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "ChoosePKDialog2(Clone)"));
		}
	}

	[Fact]
	public void TheExpBarFollowsTheUserLevelConfig()
	{
		ServerAccount a = Existing();
		lock (server.State) {
			// ExpLevel counts from zero, so 2 is shown as level 3. The bar's denominator, 300,
			// comes from the seed's level table and is not computed.
			a.ExpLevel = 2;   // shown as level 3, which needs 300 (seed "user_level")
			a.Exp = 120;
		}
		using (Player p = SignIn()) {
			string d = p.Do("dump");
			Assert.Equal("3", Text(d, "mGOLblLevelCount"));
			Assert.Equal("120/300", Text(d, "mGOLblExpCount"));
		}
	}

	[Fact]
	public void TheCapsuleViewNeedsThreeCapsules()
	{
		Existing();
		lock (server.State) {
			// With only two capsules left in the seed, the capsule panel is not offered. On PK the
			// right arrow is hidden, and another right click stays on PK.
			server.State.Seed.Capsules.RemoveAt(2);
		}
		using (Player p = SignIn()) {
			p.Do("send " + Main + " arrowRightClicked");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.True(Shows(d, "mGOPanelPk"));
			Assert.False(Shows(d, "mGOBtnArrowRight"));
			p.Do("send " + Main + " arrowRightClicked");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "mGOPanelPk"));
			Assert.False(Shows(d, "mGOPanelCapsule"));
		}
	}

	// ---- free coins

	[Fact]
	public void FreeCoinsCreditTheServersAmount()
	{
		ServerAccount a = Existing();
		lock (server.State) {
			// With 10 gold the free-coin button shows; with the default 100 it does not, as the
			// next test shows.
			a.Balance1 = 10;
		}
		using (Player p = SignIn()) {
			string d = p.Do("dump");
			Assert.True(Shows(d, "mGOSprtGetCoin"));
			Assert.False(Shows(d, "mGOPanelShowCoin"));
			// The client credits the amount the server grants: 10 + 30 = 40, both on the label and
			// in the account. The button hides after the claim.
			p.Do("send " + Main + " getSilverBack");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Equal("收到30金币", Text(d, "mGOLblToast"));
			Assert.Equal("40", Text(d, "mGOLblJinbiCount"));
			Assert.Equal(40, server.Read(() => a.Balance1));
			Assert.False(Shows(d, "mGOSprtGetCoin"));
		}
	}

	[Fact]
	public void FreeCoinsTheServerRefusesCreditNothing()
	{
		ServerAccount a = Existing();
		using (Player p = SignIn()) {   // 100 gold: enough (code 1), the button is not offered
			string d = p.Do("dump");
			Assert.False(Shows(d, "mGOSprtGetCoin"));
			Assert.True(Shows(d, "mGOPanelShowCoin"));
			p.Do("send " + Main + " getSilverBack");
			p.Do("wait 0.5");
			// No toast and an unchanged balance of 100: nothing is credited when the button was
			// never offered.
			Assert.Null(Text(p.Do("dump"), "mGOLblToast"));
			Assert.Equal(100, server.Read(() => a.Balance1));
		}
		lock (server.State) {
			a.Balance1 = 10;
		}
		using (Player p = SignIn()) {   // offered, but taken meanwhile (5001: not yet time again)
			lock (server.State) {
				// LastSilverBack is set after sign-in, so the client still offers the coins but
				// the server refuses the claim as too soon. Gold stays 10 on both sides.
				a.LastSilverBack = State.Now();
			}
			p.Do("send " + Main + " getSilverBack");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Null(Text(d, "mGOLblToast"));
			Assert.Equal("10", Text(d, "mGOLblJinbiCount"));
			Assert.Equal(10, server.Read(() => a.Balance1));
		}
	}

	// ---- the capsule machine (扭蛋)

	/// <summary>The capsule's only prize from now on (the server draws by the seed's weights).</summary>
	void Prize(int capsule, int type, int num, int toyId = 0)
	{
		// A single prize with weight 1 makes the draw certain. In these tests type 0 is diamonds,
		// 1 gold, 2 exp and 3 a toy chosen by toyId.
		lock (server.State) {
			server.State.Seed.Capsules.First(c => c.Id == capsule).Prizes = new List<CapsulePrize> {
				new CapsulePrize { Type = type, Num = num, ToyId = toyId, ToyType = 1, Weight = 1 } };
		}
	}

	static void ToCapsules(Player p)
	{
		// From the award panel, two right clicks reach the capsule panel.
		p.Do("send " + Main + " arrowRightClicked");
		p.Do("wait 0.4");
		p.Do("send " + Main + " arrowRightClicked");
		p.Do("wait 0.4");
	}

	[Fact]
	public void CapsuleDrawShowsTheServersPrizeAndAddsIt()
	{
		ServerAccount a = Existing();
		// Capsule 1 still has its free draw, so 20 gold gives 100 + 20 = 120 and diamonds stay at
		// 50.
		Prize(1, 1, 20);
		using (Player p = SignIn()) {
			ToCapsules(p);
			Assert.Equal("今日免费次数：1", Text(p.Do("dump"), "mGOCapsuleFreelabel1"));
			p.Do("send " + Main + " gotoCapsule1");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("恭喜你！得到[FE0048]20[-]金币", Text(d, "title"));
			Assert.Equal("今日免费次数：0", Text(d, "mGOCapsuleFreelabel1"));
			Assert.Equal("50", Text(d, "mGOPanelCapsuleCoin"));   // free: no diamonds off
			lock (server.State) {
				Assert.Equal(120, a.Balance1);
				Assert.Equal(50, a.Balance0);
				// CapsuleUsed counts draws per capsule id; one draw turns the free label from 1 to
				// 0.
				Assert.Equal(1, a.CapsuleUsed[1]);
			}
			// The server has credited the prize while the result dialog is still open. The main
			// page's gold label is checked only after the dialog closes.
			p.Do("send CapsuleAwardResult(Clone) doClose");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.False(Shows(d, "CapsuleAwardResult(Clone)"));
			Assert.Equal("120", Text(d, "mGOLblJinbiCount"));
		}
	}

	[Fact]
	public void CapsuleDrawPaysDiamondsAndWithoutThemOffersToBuySome()
	{
		ServerAccount a = Existing();
		// Capsule 3 costs 50 and has no free draw, so the first draw spends all 50 diamonds (shown
		// as 0). The 5-diamond prize shows once the result closes.
		Prize(3, 0, 5);
		using (Player p = SignIn()) {
			ToCapsules(p);
			p.Do("send " + Main + " gotoCapsule3");   // 50 diamonds, no free draw
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("恭喜你！得到[FE0048]5[-]钻石", Text(d, "title"));
			Assert.Equal("0", Text(d, "mGOPanelCapsuleCoin"));
			p.Do("send CapsuleAwardResult(Clone) doClose");
			p.Do("wait 0.5");
			Assert.Equal("5", Text(p.Do("dump"), "mGOPanelCapsuleCoin"));
			Assert.Equal(5, server.Read(() => a.Balance0));

			// With 5 diamonds the 50 price can't be paid, so the buy-diamonds dialog opens
			// instead, no draw happens and the balance stays 5.
			p.Do("send " + Main + " gotoCapsule3");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "GetZuanshiDialog(Clone)"));
			Assert.False(Shows(d, "CapsuleAwardResult(Clone)"));
			Assert.Equal(5, server.Read(() => a.Balance0));
		}
	}

	[Fact]
	public void CapsuleExpGoesThroughTheServerAndALevelUpIsShown()
	{
		ServerAccount a = Existing();
		// At level 1, 30 exp fills 30 of 100 with no level-up.
		Prize(1, 2, 30);
		using (Player p = SignIn()) {
			ToCapsules(p);
			p.Do("send " + Main + " gotoCapsule1");
			p.Do("wait 0.5");
			Assert.Equal("恭喜你！得到[FE0048]30[-]经验", Text(p.Do("dump"), "title"));
			Assert.Equal("award_exp", Sprite(p.Do("dump"), "sprite"));
			p.Do("send CapsuleAwardResult(Clone) doClose");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("30/100", Text(d, "mGOLblExpCount"));
			Assert.False(Shows(d, "LevelUpDialog(Clone)"));

			// This draw costs 10 diamonds (50 - 10 = 40). 150 exp brings the total to 180, which
			// passes 100: level 2 with 180 - 100 = 80 of 200. The level-up dialog replaces the
			// result dialog when that closes.
			Prize(1, 2, 150);
			p.Do("send " + Main + " gotoCapsule1");   // no free draw left: 10 diamonds
			p.Do("wait 0.5");
			p.Do("send CapsuleAwardResult(Clone) doClose");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.True(Shows(d, "LevelUpDialog(Clone)"));
			Assert.False(Shows(d, "CapsuleAwardResult(Clone)"));
			Assert.Equal("2", Text(d, "mGOLblLevelCount"));
			Assert.Equal("80/200", Text(d, "mGOLblExpCount"));
			lock (server.State) {
				Assert.Equal(1, a.ExpLevel);
				Assert.Equal(80, a.Exp);
				Assert.Equal(40, a.Balance0);
			}
			p.Do("send LevelUpDialog(Clone) doClose");
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "LevelUpDialog(Clone)"));
		}
	}

	[Fact]
	public void CapsuleToyIsTheServersToy()
	{
		ServerAccount a = Existing();
		Prize(1, 3, 0, 7);   // 企鹅, toy level 1: locked below level 2
		using (Player p = SignIn()) {
			ToCapsules(p);
			p.Do("send " + Main + " gotoCapsule1");
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.Equal("恭喜你！得到[FE0048]企鹅[-]", Text(d, "title"));
			Assert.Equal("award_green", Sprite(d, "toybg"));   // toy type 1
			Assert.True(Shows(d, "toy7(Clone)"));
			Assert.Equal("该娃娃需要[FE0048]2[-]级才能解锁\n解锁后就可以使用了", Text(d, "toyToast"));
			// The server counts the toy under its id, 7.
			Assert.Equal(1, server.Read(() => a.Toys[7]));
			p.Do("send CapsuleAwardResult(Clone) doClose");
			p.Do("wait 0.5");
			Assert.False(Shows(p.Do("dump"), "CapsuleAwardResult(Clone)"));
		}
	}

	[Fact]
	public void CapsuleTickerShowsThePrizesTheServerLists()
	{
		Existing();
		using (Player p = SignIn()) {
			ToCapsules(p);   // asks play/capsuleShowAward
			// Leaving the capsule panel and coming back gives the ticker time to fill. The test
			// then only needs the shown entry to be one of the server's.
			p.Do("send " + Main + " arrowLeftClicked");
			p.Do("wait 0.4");
			p.Do("send " + Main + " arrowRightClicked");
			p.Do("wait 0.4");
			string shown = Text(p.Do("dump"), "mGOCapsuleShowName");
			// Builds each server entry in the client's format: the user name inside white colour
			// markup, a line break, then the prize name.
			List<string> listed = server.Read(() => server.State.CapsuleShows.Select(s => "[FFFFFF]" + s.UserName + "[-]\n扭到了" + s.Name).ToList());
			Assert.Contains(shown, listed);
		}
	}

	// ---- the daily login award

	[Fact]
	public void LoginAwardShowsTheSixDaysAndGivesToday()
	{
		ServerAccount a = Existing();
		lock (server.State) {
			// Clearing AwardDay makes today's award due. A last login one day ago, in
			// milliseconds, with ContinueTimes 2 makes today the third day in a row.
			a.AwardDay = default(DateTime);
			a.LastLoginDate = State.Now() - 24L * 3600 * 1000;   // yesterday, the second day in a row
			a.ContinueTimes = 2;
		}
		using (Player p = SignIn()) {
			string d = p.Do("dump");
			// Earlier days show their amounts with ticks, today shows the claim prompt, and later
			// days are hidden.
			Assert.True(Shows(d, "AlertDialogLoginAward(Clone)"));
			Assert.Equal("金币x20", Text(d, "label1"));
			Assert.Equal("金币x30", Text(d, "label2"));
			Assert.True(Shows(d, "ok1") && Shows(d, "ok2"));
			Assert.Equal("点击领取", Text(d, "label3"));
			Assert.False(Shows(d, "ok3"));
			Assert.False(Shows(d, "label4") || Shows(d, "label5") || Shows(d, "label6"));
			// The server grants the award at sign-in: ContinueTimes becomes 3, gold becomes 100 +
			// 40 = 140, and AwardDay is set to today.
			lock (server.State) {
				Assert.Equal(3, a.ContinueTimes);
				Assert.Equal(140, a.Balance1);   // day 3: 40 gold
				Assert.Equal(State.Day(State.Now()), a.AwardDay);
			}

			// Only today's button responds. It shows the toast and the tick, but the balance is
			// still 140, so the button credits nothing beyond the sign-in grant. The dialog then
			// closes by itself within about a second.
			p.Do("send AlertDialogLoginAward(Clone) getAward5");   // not today's: nothing
			p.Do("send AlertDialogLoginAward(Clone) getAward3");
			p.Do("wait 0.3");
			d = p.Do("dump");
			Assert.Equal("恭喜获得40金币", Text(d, "mGOLblToast"));
			Assert.Equal("金币x40", Text(d, "label3"));
			Assert.True(Shows(d, "ok3"));
			Assert.False(Shows(d, "ok5"));
			p.Do("wait 1");
			Assert.False(Shows(p.Do("dump"), "AlertDialogLoginAward(Clone)"));
			Assert.Equal(140, server.Read(() => a.Balance1));
		}
	}

	[Fact]
	public void NoLoginAwardWhenTakenTodayOrNew()
	{
		ServerAccount a = Existing();   // taken today
		using (Player p = SignIn()) {
			Assert.False(Shows(p.Do("dump"), "AlertDialogLoginAward(Clone)"));
		}
		lock (server.State) {
			// AwardDay is cleared, but ExtraStatus 0 makes the player new, and a new player gets
			// neither the dialog nor the gold (balance stays 100).
			a.AwardDay = default(DateTime);
			a.ExtraStatus = 0;
		}
		using (Player p = SignIn()) {
			EnterMainPage(p);
			Assert.False(Shows(p.Do("dump"), "AlertDialogLoginAward(Clone)"));
			Assert.Equal(100, server.Read(() => a.Balance1));
		}
	}

	// ---- settings and profile (Setup2)

	const string Setup = "ScenesManager2/panelContainer/LoginCamera";   // Setup2 renames itself for the binding's answer

	/// <summary>A player past the guide, signed in, back on the start page, on the settings page (its option button).</summary>
	Player OpenSetup(string dataPath = null)
	{
		// goBack returns from the main page to StartPage, and its option button opens the
		// settings.
		Player p = SignIn(dataPath);
		p.Do("send " + Main + " goBack");
		p.Do("wait 0.2");
		p.Do("send StartPage onBtnOption");
		p.Do("wait 0.5");
		return p;
	}

	static void Input(Player p, string text)
	{
		// type fills the dialog's input field, doClose submits it, and the wait lets the server's
		// answer arrive.
		p.Do("type InputDialog2(Clone)/mGOIpt " + text);
		p.Do("send InputDialog2(Clone) doClose");
		p.Do("wait 0.3");
	}

	[Fact]
	public void SetupShowsTheProfileAndChangesThePhone()
	{
		ServerAccount a = Existing();
		lock (server.State) {
			// Profile fields set on the server appear on the settings page, which gotoPK opens
			// here because the account has no binding.
			a.Phone = "13800000002";
			a.ReceiverName = "张三";
			a.Address = "北京市海淀区";
		}
		using (Player p = SignIn()) {
			p.Do("send " + Main + " gotoPK");   // no binding yet: to the settings
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("ID: " + a.Id, Text(d, "mGOLblId"));
			Assert.Equal("Version: 2.0.0", Text(d, "mGOLblVersion"));
			Assert.Equal("13800000002", Text(d, "mGOLblPhone"));
			Assert.Equal("张三", Text(d, "mGOLblName"));
			Assert.Equal("北京市海淀区", Text(d, "mGOLblAddress"));
			Assert.True(Shows(d, "mGOPanel0"));

			// showInfo and showAbout switch the visible panel among mGOPanel0, 1 and 2.
			p.Do("send " + Setup + " showInfo");
			d = p.Do("dump");
			Assert.True(Shows(d, "mGOPanel1"));
			Assert.False(Shows(d, "mGOPanel0") || Shows(d, "mGOPanel2"));
			p.Do("send " + Setup + " showAbout");
			Assert.True(Shows(p.Do("dump"), "mGOPanel2"));

			p.Do("send " + Setup + " iptPhone");
			// The new number is shown and also stored on the server.
			Input(p, "13912345678");
			Assert.Equal("13912345678", Text(p.Do("dump"), "mGOLblPhone"));
			Assert.Equal("13912345678", server.Read(() => a.Phone));
		}
	}

	[Fact]
	public void SetupRefusesABadPhoneAndChangesNameAndAddress()
	{
		ServerAccount a = Existing();
		using (Player p = OpenSetup()) {
			p.Do("send " + Setup + " iptPhone");
			// A seven-digit number gets a format toast and the server's phone stays null.
			Input(p, "1234567");
			string d = p.Do("dump");
			Assert.Equal("手机号格式错误", Text(d, "mGOLblToast"));
			Assert.Null(server.Read(() => a.Phone));

			p.Do("send " + Setup + " iptName");
			Input(p, "李四");
			p.Do("send " + Setup + " iptAddress");
			Input(p, "上海市浦东新区");
			d = p.Do("dump");
			Assert.Equal("李四", Text(d, "mGOLblName"));
			Assert.Equal("上海市浦东新区", Text(d, "mGOLblAddress"));
			lock (server.State) {
				Assert.Equal("李四", a.ReceiverName);
				Assert.Equal("上海市浦东新区", a.Address);
				// A second account that already holds this number makes the server refuse it for
				// this account.
				server.State.NewAccount(12, "13912345678", null).Phone = "13912345678";
			}

			p.Do("wait 2.5");   // the first toast goes
			p.Do("send " + Setup + " iptPhone");
			Input(p, "13912345678");   // another player's: the server refuses
			Assert.Equal("修改失败", Text(p.Do("dump"), "mGOLblToast"));
			Assert.Null(server.Read(() => a.Phone));
		}
	}

	[Fact]
	public void MusicAndSoundChoicesStayAndSwitchTheMusic()
	{
		Existing();
		string data;
		using (Player p = OpenSetup()) {
			data = p.DataPath;
			// ui_bg plays until music is unchecked; after both clicks nothing plays and both boxes
			// are unchecked.
			Assert.Matches(@"ScenesManager2 \[[^\]]*\] playing=ui_bg", p.Do("dump"));
			p.Do("click " + Setup + "/musicObj");
			p.Do("click " + Setup + "/soundObj");
			string d = p.Do("dump");
			Assert.DoesNotMatch("playing=", d);
			Assert.Matches(@"musicObj \[[^\]]*\] checked=false", d);
			Assert.Matches(@"soundObj \[[^\]]*\] checked=false", d);
		}
		// A new session with the same data path keeps both choices, so they are stored in prefs.
		// Checking music again restarts ui_bg.
		using (Player p = OpenSetup(data)) {
			string d = p.Do("dump");
			Assert.DoesNotMatch("playing=", d);
			Assert.Matches(@"musicObj \[[^\]]*\] checked=false", d);
			Assert.Matches(@"soundObj \[[^\]]*\] checked=false", d);
			p.Do("click " + Setup + "/musicObj");
			Assert.Matches(@"ScenesManager2 \[[^\]]*\] playing=ui_bg", p.Do("dump"));
		}
	}

	[Fact]
	public void BindingQqThroughTheWebPageAllowsPk()
	{
		ServerAccount a = Existing();
		using (Player p = SignIn()) {
			p.Do("send " + Main + " gotoPK");
			p.Do("wait 0.5");
			// The web binding finishes within the wait. The QQ box is checked, the nickname filled
			// in, and the server stores a single binding of type 11.
			p.Do("send " + Setup + " toBindQQ");
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.Matches(@"mGOChkBoxQQ \[[^\]]*\] checked=true", d);
			Assert.Matches(@"mGOChkBoxWeibo \[[^\]]*\] checked=false", d);
			Assert.Equal("860000000000001", Text(d, "mGOLblQQNickname"));   // the device's QQ account
			Assert.Contains("text=\"绑定成功！\"", d);
			Assert.Equal(11, server.Read(() => a.Bindings.Single().Type));

			// Back on the main page, PK now opens because the binding exists.
			p.Do("send " + Setup + " goBack");
			p.Do("wait 0.3");
			p.Do("send " + Main + " gotoPK");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "ChoosePKDialog2(Clone)"));
		}
	}

	[Fact]
	public void BindingWeiboHeldByAnotherPlayerFails()
	{
		ServerAccount a = Existing();
		lock (server.State) {
			// Another account already holds this Weibo binding, so the server refuses it: the box
			// stays unchecked and this account's bindings stay empty.
			ServerAccount other = server.State.NewAccount(10, "860000000000001", "别人");
			other.Bindings.Add(new ServerAccount.BindingInfo { Type = 10, Name = "别人" });
		}
		using (Player p = OpenSetup()) {
			p.Do("send " + Setup + " toBindWeibo");
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.Contains("text=\"这个账号已经绑定了别的用户\"", d);
			Assert.Matches(@"mGOChkBoxWeibo \[[^\]]*\] checked=false", d);
			Assert.Empty(server.Read(() => a.Bindings));
		}
	}

	[Fact]
	public void WeixinButtonEndsTheGuideWithADayOfVip()
	{
		ServerAccount a;
		using (Player p = SignIn()) {   // new
			// No account was made beforehand, so the only one is the account this sign-in created
			// as a new player.
			a = server.Read(() => server.State.Accounts.Values.Single());
			p.Do("send StartPage onBtnOption");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "WeiXinGuide2(Clone)"));
			// The command's output reports the url the client opened.
			string o = p.Do("send " + Setup + " toWeixin");
			Assert.Contains("[open url] http://wechat-account.example/r/official", o);
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "WeiXinGuide2(Clone)"));
			// Ending the guide sets ExtraStatus 1 and VIP level 3, expiring between 23 and 24
			// hours from now in milliseconds.
			lock (server.State) {
				Assert.Equal(1, a.ExtraStatus);
				Assert.Equal(3, a.Vip);
				Assert.InRange(a.VipExpire - State.Now(), 23L * 3600 * 1000, 24L * 3600 * 1000);
			}
			p.Do("send " + Setup + " goBack");
			EnterMainPage(p);
			// The main page shows the VIP sprite that matches level 3.
			Assert.Matches(@"mGoSpriteVip \[[^\]]*\] sprite=catcher3", p.Do("dump"));
		}
	}

	// ---- the new-user guides

	const string MainGuide = "ScenesManager2/dialogContainer/MainPageGuide2(Clone)";

	static string GuidePanel(string dump, string guide)
	{
		// Finds the guide's line in the dump and returns the mGOPanel named on the next indented
		// line, which is its current step, or null if the guide is absent. For example, a guide
		// line followed by a line holding mGOPanel3 gives mGOPanel3.
		Match m = Regex.Match(dump, Regex.Escape(guide) + @" \[[^\]]*\]\r?\n *(mGOPanel\d)");
		return m.Success ? m.Groups[1].Value : null;
	}

	[Fact]
	public void MainPageGuideStepsFollowTheMainPage()
	{
		string data;
		using (Player p = SignIn()) {
			data = p.DataPath;
			// Finishing the two start-page guide steps brings the new player to the main page
			// guide, at step 1.
			p.Do("send StartPageGuide2(Clone) startPage1");
			p.Do("send StartPageGuide2(Clone) startPageGuide2");
			EnterMainPage(p);
			Assert.Equal("mGOPanel1", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + MainGuide + " step1");
			p.Do("wait 0.1");
			Assert.Equal("mGOPanel2", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			// The even steps are real main-page buttons. Pressing one hides the guide, and coming
			// back from the screen it opens shows the next step.
			p.Do("send " + Main + " toAwaydCenter");   // step 2 is the award centre's button
			p.Do("wait 0.1");
			Assert.False(Shows(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send AwardCenter(Clone) back");
			p.Do("wait 0.3");
			Assert.Equal("mGOPanel3", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + MainGuide + " step3");
			p.Do("wait 0.1");
			Assert.Equal("mGOPanel4", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + Main + " toMachine");   // step 4: the machine
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "LoadingScene"));
		}
		// A new session with the same data path resumes at step 5, so the guide's progress is kept
		// in the client's prefs.
		using (Player p = SignIn(data)) {
			p.Do("wait 0.3");
			Assert.Equal("mGOPanel5", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + MainGuide + " mainGuideStep5");
			p.Do("wait 0.1");
			Assert.Equal("mGOPanel6", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + Main + " arrowRightClicked");   // step 6: the arrow
			p.Do("wait 0.4");
			Assert.False(Shows(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + Main + " toStoreGold");
			p.Do("send GameStore(Clone) back");
			p.Do("wait 0.3");
			Assert.Equal("mGOPanel7", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + MainGuide + " mainGuideStep7");
			p.Do("wait 0.1");
			Assert.Equal("mGOPanel8", GuidePanel(p.Do("dump"), "MainPageGuide2(Clone)"));
			p.Do("send " + Main + " gotoBuyCatcher");   // step 8: the store's machine corner
			p.Do("wait 0.1");
			Assert.False(Shows(p.Do("dump"), "MainPageGuide2(Clone)"));
			// After step 8 the guide does not return, even back on the main page.
			p.Do("send GameStore(Clone) back");
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "MainPageGuide2(Clone)"));
		}
	}

	[Fact]
	public void WeixinGuideShowsOnceAndNoGuideForAPlayerPastIt()
	{
		string data;
		using (Player p = SignIn()) {
			data = p.DataPath;
			p.Do("send StartPage onBtnOption");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "WeiXinGuide2(Clone)"));
			// step1 dismisses the WeChat guide.
			p.Do("send WeiXinGuide2(Clone) step1");
			p.Do("wait 0.1");
			Assert.False(Shows(p.Do("dump"), "WeiXinGuide2(Clone)"));
		}
		// With the same prefs the guide is not shown a second time.
		using (Player p = SignIn(data)) {
			p.Do("send StartPage onBtnOption");
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "WeiXinGuide2(Clone)"));
		}
		// The single account made by the sessions above is marked as past the guide, with today's
		// award taken.
		lock (server.State) {
			server.State.Accounts.Values.Single().ExtraStatus = 1;
			server.State.Accounts.Values.Single().AwardDay = State.Day(State.Now());
		}
		using (Player p = OpenSetup()) {   // past the guide: none of them, whatever the prefs say
			string d = p.Do("dump");
			Assert.False(Shows(d, "WeiXinGuide2(Clone)"));
			Assert.False(Shows(d, "MainPageGuide2(Clone)"));
			Assert.False(Shows(d, "StartPageGuide2(Clone)"));
		}
	}

	// ---- the native side's messages (MessageReceiver)

	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		Existing();
		using (Player p = SignIn()) {
			// The back key opens a confirm dialog. doClose dismisses it without quitting; doClick
			// confirms, and the command's output reports the quit.
			p.Do("send MessageReceiver onKeyBack");
			p.Do("wait 0.1");
			Assert.Equal("是否退出游戏!", Text(p.Do("dump"), "mGOLblContent"));
			p.Do("send AlertDialog2(Clone) doClose");
			p.Do("wait 0.1");
			Assert.False(Shows(p.Do("dump"), "AlertDialog2(Clone)"));
			p.Do("send MessageReceiver onKeyBack");
			p.Do("wait 0.1");
			Assert.Contains("[application] quit", p.Do("send AlertDialog2(Clone) doClick"));
		}
	}

	[Fact]
	public void PushNotificationShowsItsContentOrTheMessageItNames()
	{
		ServerAccount a = Existing();
		using (Player p = SignIn()) {
			// A type 1 notification with no userId or extra shows its own content.
			p.Do("send MessageReceiver onReceiveRemoteNotification {\"msgType\":1,\"content\":\"今晚八点有活动\"}");
			p.Do("wait 0.1");
			Assert.Equal("今晚八点有活动", Text(p.Do("dump"), "mGOLblContent"));
			p.Do("send SimpleAlert2(Clone) goBack");
			p.Do("wait 0.1");

			// With this player's id and extra 1, the client shows system message 1 fetched from
			// the server instead, and the server marks that message as read.
			p.Do("send MessageReceiver onReceiveRemoteNotification {\"msgType\":1,\"userId\":" + a.Id + ",\"content\":\"推送\",\"extra\":\"1\"}");
			p.Do("wait 0.3");
			Assert.Equal("欢迎来到疯狂娃娃机！每天登录都有奖励哦～", Text(p.Do("dump"), "mGOLblContent"));   // system message 1
			Assert.Contains(1L, server.Read(() => a.ReadMessages.ToList()));
			p.Do("send SimpleAlert2(Clone) goBack");
			p.Do("wait 0.1");

			// for another player, not a system message, a message the server does not have: nothing
			p.Do("send MessageReceiver onReceiveRemoteNotification {\"msgType\":1,\"userId\":1,\"content\":\"别人的\"}");
			p.Do("send MessageReceiver onReceiveRemoteNotification {\"msgType\":2,\"content\":\"不是系统消息\"}");
			p.Do("send MessageReceiver onReceiveRemoteNotification {\"msgType\":1,\"content\":\"推送\",\"extra\":\"99\"}");
			p.Do("wait 0.3");
			// None of the three notifications opened an alert.
			Assert.False(Shows(p.Do("dump"), "SimpleAlert2(Clone)"));
		}
	}
}
