// Toys, prizes and tops (survey F): the award centre, a prize's page and exchange, my prizes, show-offs, the toy map,
// the top lists, my toys by machine, the boss, a toy's dialog, a finished gold machine's reward, big-prize winners,
// gold-prize feedback, the target prize inside a machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Newtonsoft.Json.Linq;
using static Screen;
using Xunit;

/// <summary>
/// xUnit makes a new instance of this class for each test, so every test gets its own freshly
/// started Server and stops it in Dispose; the tests change the server's state directly, always
/// inside lock (server.State).
/// </summary>
public class AwardTests : IDisposable
{
	/// <summary>
	/// the same number is the older UI's sign-in name, the phone of the account PhoneAccount makes
	/// and the phone SetAddress writes, so the typed login matches the stored account.
	/// </summary>
	const string Phone = "13800138000";
	readonly Server server = new Server();

	public AwardTests()
	{
		// the server must be running before any Player is made, since each Player is built on it.
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	// --- starting the game ---

	// the newer UI: the device's account signs in, then the main page
	Player NewUi()
	{
		Player p = new Player(server);
		// PressStart and EnterMainPage come from the static import of Screen; tests that must
		// change the account between the start screen and the main page call these two steps
		// themselves instead of NewUi.
		PressStart(p);
		EnterMainPage(p);
		return p;
	}

	// the older UI: phone sign-in of the account PhoneAccount made; the "my toys" guides already seen when asked
	Player OldUi(bool guidesSeen = false)
	{
		// each older-UI player gets a new temporary data directory, so prefs written by one player
		// never reach the next; the file below is written before the Player is made, so it is
		// already in place when the player starts.
		string data = Directory.CreateTempSubdirectory("clawgame-").FullName;
		if (guidesSeen) {
			// both guide keys set to 0 stand for guides already seen; without this file the "my
			// toys" tests would meet the guides first.
			File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"guide.my_level\":0,\"guide.my_toy\":0}");
		}
		Player p = new Player(server, "ScenesMain", data);
		// opens the phone login, types the shared phone and the password "secret", then signs in;
		// the account must already exist, which is why every older-UI test calls PhoneAccount
		// before OldUi.
		p.Do("send LoginCamera showPhoneLogin");
		p.Do("type mGOIptPhone " + Phone);
		p.Do("type mGOIptPasswd secret");
		p.Do("send PhoneLogin(Clone) doLoginWithPhone");
		// two seconds let the sign-in answer arrive before the test goes on.
		p.Do("wait 2");
		return p;
	}

	// the player of the older UI, made before signing in so that what they hold is there from the start
	GameServer.Account PhoneAccount()
	{
		lock (server.State) {
			// the nickname argument is null here, while Rival passes its own; Me later picks the
			// signed-in player by nickname prefix, so accounts made with a nickname stay out of
			// that search.
			GameServer.Account a = server.State.NewAccount(12, Phone, null);
			a.Phone = Phone;
			// stored as the Md5 of the same password OldUi types.
			a.Password = Api.Md5("secret");
			return a;
		}
	}

	// the signed-in player (others made by a test carry their own nicknames)
	GameServer.Account Me
	{
		// Single throws when no account or more than one account matches, so Me only works once
		// the player's account exists. Me takes the lock itself; Monitor locks are reentrant, so
		// calling Me inside lock (server.State) is fine.
		get { lock (server.State) return server.State.Accounts.Values.Single(a => a.Nickname.StartsWith("娃娃迷")); }
	}

	// n toys at index i of a machine, as catching them gives them
	void GiveToys(int type, int num, int i, int n)
	{
		lock (server.State) {
			GameServer.Account a = Me;
			// slot counters and the account's toy total both rise by n, matching what a catch
			// does. For example GiveToys(0, 0, 4, 3) adds 3 to Cnt[4] and Tot[4] of machine type
			// 0, number 0, and 3 of that slot's toy to the account.
			UserLevelRec ul = a.UserLevel(type, num);
			ul.Cnt[i] += n;
			ul.Tot[i] += n;
			// the slot's toy id is read with .Value, so a slot without a toy throws
			// InvalidOperationException.
			a.AddToy(server.State.Seed.Level(type, num).Toys[i].Value, n);
		}
	}

	void GiveMachine(int type, int num, int n)
	{
		// fills all nine slots, 0 to 8, with n toys each; the finished-machine tests use this to
		// make every slot complete.
		for (int i = 0; i < 9; i++) {
			GiveToys(type, num, i, n);
		}
	}

	void SetAddress()
	{
		lock (server.State) {
			GameServer.Account a = Me;
			// phone, receiver name and address are all set; the exchange tests call this to move
			// from the "no address" answers to a successful exchange.
			a.Phone = Phone;
			a.ReceiverName = "张三";
			a.Address = "北京市海淀区1号";
		}
	}

	JObject GivePrize(int goodId)
	{
		// the returned order is a JObject; tests read its "applyDate" to name its list item and
		// its "orderId" to find show-off records.
		lock (server.State) return server.State.AddPrizeOrder(Me, goodId, null);
	}

	static string Item(JObject order)
	{
		// list items are named by long.MaxValue minus applyDate, so a newer order gets a smaller
		// number and sorts first. For example applyDate 1000 gives "item_9223372036854774807" and
		// 1005 gives "item_9223372036854774802". While both numbers have the same digit count,
		// ordinal string order agrees with numeric order.
		return "item_" + (long.MaxValue - (long)order["applyDate"]);
	}

	// a line of the dump for that object ending with that (its components aside)
	static bool Shows(string dump, string obj, string what)
	{
		// the object's name must begin the trimmed line followed by " [", so "name" does not match
		// "nameTextObj". With what set to "", every line ends with it, so the call only tests that
		// the object is in the dump.
		return dump.Split('\n').Any(l => l.TrimStart().StartsWith(obj + " [") && l.TrimEnd().EndsWith(what));
	}

	// the path (last three names) of the object holding a child whose line in the dump has that text
	static string HolderOf(string dump, string text)
	{
		// the stack holds the current line's ancestors: index k is the last name seen at depth k.
		List<string> stack = new List<string>();
		foreach (string line in dump.Split('\n')) {
			// depth is the count of leading spaces divided by two, so the dump is read as
			// two-space indentation.
			int depth = (line.Length - line.TrimStart(' ').Length) / 2;
			string name = line.Trim();
			int cut = name.IndexOf(" [");
			name = cut < 0 ? name : name.Substring(0, cut);
			// drops everything at this depth and deeper before pushing; Math.Min keeps RemoveRange
			// in bounds when a line is more than one level deeper than the stack.
			stack.RemoveRange(Math.Min(depth, stack.Count), stack.Count - Math.Min(depth, stack.Count));
			stack.Add(name);
			if (line.Contains(text)) {
				// excludes the matching line itself and keeps at most its last three ancestors.
				// For example, lines A, B, C, D and a label at depths 0 to 4 give a stack of five,
				// Take(4) keeps A to D, Skip(1) drops A, and the result is "B/C/D". With fewer
				// ancestors all of them are kept.
				return string.Join("/", stack.Take(stack.Count - 1).Skip(Math.Max(0, stack.Count - 4)));
			}
		}
		// null when no line contains the text.
		return null;
	}

	// --- the award centre ---

	[Fact]
	public void AwardCentreShowsTheRunningCycleAndOpensAPrize()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.True(Shows(s, "number", "text=\"第2期\""));
			Assert.Matches("status \\[.*\\] text=\"还剩1[23]天结束\"", s);
			// Split gives one piece more than the number of separators, so minus one counts the
			// prize buttons whose texture is loaded at 16x16: here three.
			Assert.Equal(3, s.Split("[AwardGoodButton, UITexture] texture=(16x16)").Length - 1);
			// the third prize of the running cycle opens its exchange page.
			p.Do("click AwardCycleItem/award2");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.Contains("AwardExchangeNew(Clone) [AwardExchange2", s);
			Assert.True(Shows(s, "name", "text=\"平板电脑\""));
		}
	}

	[Fact]
	public void LeftAndRightSwitchBetweenEndedRunningAndComingCycles()
	{
		lock (server.State) {
			// first in the server's list: the running cycle is not second (the centre opens on it all the same)
			server.State.Seed.AwardCycles.Insert(0, new AwardCycleSeed { Id = 3, Num = "3", StartDays = 13, EndDays = 27, Awards = new List<int> { 3 } });
		}
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			// toRight moves to the ended cycle, while toLeft twice goes back through the running
			// cycle to the coming one.
			p.Do("send AwardCenter(Clone) toRight");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("text=\"第1期\"", s);
			Assert.Contains("text=\"[FA0B0B]已结束[-]\"", s);
			// an ended cycle's prizes open nothing
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.5");
			Assert.DoesNotContain("AwardExchangeNew", p.Do("dump"));
			p.Do("send AwardCenter(Clone) toLeft");
			p.Do("wait 0.5");
			Assert.Matches("text=\"还剩1[23]天结束\"", p.Do("dump"));
			p.Do("send AwardCenter(Clone) toLeft");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.Contains("text=\"第3期\"", s);
			Assert.Contains("text=\"[51B628]即将开始[-]\"", s);
			// the coming cycle lists one AwardCycleItem, as its Awards list holds the single prize
			// 3.
			Assert.Equal(1, s.Split("AwardCycleItem [").Length - 1);
		}
	}

	[Fact]
	public void TheCentreGuideShowsOnceForANewPlayerOnly()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			Assert.Contains("AwardCenterGuide2(Clone)", p.Do("dump"));
			// both guide steps are taken before going back, so the second visit finds the guide
			// done.
			p.Do("send AwardCenterGuide2(Clone) step1");
			p.Do("send AwardCenterGuide2(Clone) step2");
			p.Do("send AwardCenter(Clone) back");
			p.Do("wait 0.3");
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("AwardCenter(Clone) [AwardCenter2", s);
			Assert.DoesNotContain("AwardCenterGuide2", s);
		}
		// the fixture's server is stopped here, before a second server starts; Dispose still calls
		// Stop on it at the end of the test.
		server.Stop();
		// a player past the guide never sees it
		Server other = new Server();
		other.Start();
		try {
			lock (other.State) {
				// the account is made under the key "device-account-1" with ExtraStatus 1 before
				// the player starts, and the centre then opens without the guide.
				other.State.NewAccount(15, "device-account-1", null).ExtraStatus = 1;
			}
			using (Player p = new Player(other)) {
				PressStart(p);
				EnterMainPage(p);
				p.Do("send MainPage(Clone) toAwaydCenter");
				p.Do("wait 0.5");
				string s = p.Do("dump");
				Assert.Contains("AwardCenter(Clone) [AwardCenter2", s);
				Assert.DoesNotContain("AwardCenterGuide2", s);
			}
		} finally {
			// in finally, so the second server stops even when an assertion fails.
			other.Stop();
		}
	}

	[Fact]
	public void APrizeTheServerNoLongerHasLeavesNoLoadingOverlay()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			lock (server.State) {
				// the prize is removed after the centre has loaded, so the list still shows it but
				// the server no longer knows it when it is clicked.
				server.State.Seed.AwardToys.RemoveAll(a => a.Id == 3);
			}
			p.Do("click AwardCycleItem/award2");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.DoesNotContain("Loading2", s);
			Assert.DoesNotContain("AwardExchangeNew", s);
			// and the centre still opens the others
			p.Do("click AwardCycleItem/award1");
			p.Do("wait 0.5");
			Assert.Contains("text=\"蓝牙音箱\"", p.Do("dump"));
		}
	}

	// --- a prize's page ---

	[Fact]
	public void PrizePageShowsPriceToysAndLocks()
	{
		using (Player p = NewUi()) {
			GiveToys(0, 0, 4, 3);     // toy 5, the first of prize 2
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award1");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			// the second prize costs 1500 and its first toy slot shows the three toys just given.
			Assert.True(Shows(s, "priceLabel", "text=\"1500\""));
			Assert.True(Shows(s, "desc", "text=\"集齐娃娃兑换蓝牙音箱\""));
			Assert.True(Shows(s, "toyLabel0", "text=\"3/3\""));
			// a count short of the need shows in red markup, [FF0000] to [-].
			Assert.True(Shows(s, "toyLabel1", "text=\"[FF0000]0[-]/3\""));
			// toys 7 and 8 are for level 2
			Assert.True(Shows(s, "suo2", "sprite=suo_1"));
			Assert.True(Shows(s, "toyLevel3", "text=\"Lv2\""));
			Assert.DoesNotContain("suo0 [", s);
			Assert.True(Shows(s, "exchangeButton", "sprite=set_target_award"));
		}
	}

	[Fact]
	public void EnoughToysAndAnAddressGetThePrize()
	{
		using (Player p = NewUi()) {
			SetAddress();
			// two of each of the first four toys of machine 0, 0, which is what the first prize
			// asks for.
			for (int i = 0; i < 4; i++) {
				GiveToys(0, 0, i, 2);
			}
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			Assert.True(Shows(p.Do("dump"), "exchangeButton", "sprite=reward"));
			p.Do("send AwardExchangeNew(Clone) exchange");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("AlertDialogFirework(Clone) [AlertDialog2]", s);
			Assert.Contains("text=\"恭喜您！得到奖品\n点击'我的奖品'查看发奖\"", s);
			// the page shows what is left
			Assert.True(Shows(s, "toyLabel0", "text=\"[FF0000]0[-]/2\""));
			Assert.True(Shows(s, "exchangeButton", "sprite=set_target_award"));
			lock (server.State) {
				Assert.Equal("毛绒熊公仔", (string)Me.PrizeOrders.Single()["name"]);
				// every toy with id 1 was spent.
				Assert.Equal(0, Me.ToyCount(1));
			}
			// the firework dialog's click leads to "my prizes", where the new order is listed.
			p.Do("send AlertDialogFirework(Clone) doClick");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.Contains("AwardMySelf(Clone) [AwardMySelf2", s);
			Assert.True(Shows(s, "status", "text=\"已发货\""));
		}
	}

	[Fact]
	public void WithoutAnAddressTheDialogLeadsToSetupAndBackTheExchangeWorks()
	{
		using (Player p = NewUi()) {
			for (int i = 0; i < 4; i++) {
				GiveToys(0, 0, i, 2);
			}
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			p.Do("send AwardExchangeNew(Clone) exchange");
			p.Do("wait 0.3");
			string s = p.Do("dump");
			Assert.Contains("text=\"您还没填写奖品邮寄信息\n没法收到奖品哦\"", s);
			p.Do("send AlertDialog2(Clone) doClick");
			p.Do("wait 0.5");
			Assert.Contains("LoginCamera [Setup2", p.Do("dump"));
			// the address is set while the setup screen is open, before going back, so the second
			// exchange finds it.
			SetAddress();
			// back on the prize page: still exchangeable (its toy count starts again)
			p.Do("send LoginCamera goBack");
			p.Do("wait 0.7");
			Assert.True(Shows(p.Do("dump"), "exchangeButton", "sprite=reward"));
			p.Do("send AwardExchangeNew(Clone) exchange");
			p.Do("wait 0.5");
			Assert.Contains("AlertDialogFirework(Clone)", p.Do("dump"));
			lock (server.State) {
				Assert.Single(Me.PrizeOrders);
			}
		}
	}

	[Fact]
	public void TooFewToysSetTheTargetPrizeAndAskBeforeReplacingIt()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			p.Do("send AwardExchangeNew(Clone) exchange");
			// with too few toys the exchange press sets this prize as the target and shows no
			// dialog.
			p.Do("wait 0.3");
			string s = p.Do("dump");
			Assert.True(Shows(s, "titleSprite", "sprite=target_award"));
			Assert.True(Shows(s, "exchangeButton", "sprite=reward2"));
			p.Do("send AwardExchangeNew(Clone) back");
			p.Do("wait 0.3");
			p.Do("click AwardCycleItem/award1");
			p.Do("wait 0.7");
			p.Do("send AwardExchangeNew(Clone) exchange");
			p.Do("wait 0.3");
			s = p.Do("dump");
			// a second prize with a target already set asks in a dialog first, and the title stays
			// unchanged until the player confirms.
			Assert.Contains("FavoritesDialog(Clone) [AlertDialog2]", s);
			Assert.DoesNotContain("sprite=target_award", s);
			p.Do("send FavoritesDialog(Clone) doClick");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "titleSprite", "sprite=target_award"));
			// quitting writes the prefs, so the file is read only after it; the stored favourite
			// is 2 once the replacement has happened.
			p.Do("quit");
			Assert.Contains("\"award_favorites\":2", File.ReadAllText(Path.Combine(p.DataPath, "playerprefs.json")));
		}
	}

	[Fact]
	public void BuyingWithDiamonds()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			// 50 diamonds: too few for 500
			p.Do("send AwardExchangeNew(Clone) toyAwardExchange");
			p.Do("wait 0.3");
			// without enough diamonds a dialog to get more opens, and no order is made.
			Assert.Contains("GetZuanshiDialog(Clone)", p.Do("dump"));
			lock (server.State) {
				Assert.Empty(Me.PrizeOrders);
			}
		}
	}

	[Fact]
	public void BuyingWithDiamondsGetsThePrizeAndARefusalLeavesNoOverlay()
	{
		using (Player p = new Player(server)) {
			PressStart(p);
			lock (server.State) {
				// set between PressStart and EnterMainPage, so the main page loads with 2000.
				Me.Balance0 = 2000;
			}
			EnterMainPage(p);
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			// spent elsewhere meanwhile: the server refuses
			lock (server.State) {
				// lowered after the page has loaded, so the client still offers the purchase and
				// the server answer decides.
				Me.Balance0 = 100;
			}
			p.Do("send AwardExchangeNew(Clone) toyAwardExchange");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.DoesNotContain("Loading2", s);
			Assert.DoesNotContain("AlertDialogFirework", s);
			lock (server.State) {
				Me.Balance0 = 2000;
			}
			p.Do("send AwardExchangeNew(Clone) toyAwardExchange");
			p.Do("wait 0.5");
			Assert.Contains("AlertDialogFirework(Clone)", p.Do("dump"));
			lock (server.State) {
				// one purchase of the 500-diamond prize takes 2000 down to 1500.
				Assert.Equal(1500, Me.Balance0);
				Assert.Equal("毛绒熊公仔", (string)Me.PrizeOrders.Single()["name"]);
			}
		}
	}

	// --- my prizes ---

	[Fact]
	public void MyPrizesNewestFirstOrNoAward()
	{
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			// with no orders the page shows the noAward object.
			Assert.True(Shows(p.Do("dump"), "noAward", ""));
			p.Do("send AwardMySelf(Clone) back");
			p.Do("wait 0.3");
			JObject first = GivePrize(21);
			// the short sleep lets the two orders get different applyDate values, which their item
			// names depend on.
			System.Threading.Thread.Sleep(5);
			JObject second = GivePrize(20);
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.DoesNotContain("noAward", s);
			// the later order's item name sorts first, and the dump must list it first too.
			Assert.True(string.CompareOrdinal(Item(second), Item(first)) < 0);
			Assert.True(s.IndexOf(Item(second) + " [AwardItem2") < s.IndexOf(Item(first) + " [AwardItem2"));
			Assert.Contains(Item(first) + " [AwardItem2", s);
			Assert.True(Shows(s, "name", "text=\"蓝牙音箱\""));
			p.Do("send AwardMySelf(Clone) back");
			p.Do("wait 0.3");
			// kept so the failing callback can give the orders back after setting them to null.
			var orders = Me.PrizeOrders;
			AsksAgainAfterAnError(p, "AwardCenter(Clone) myAward", failing => Me.PrizeOrders = failing ? null : orders, "AwardMySelf");
		}
	}

	[Fact]
	public void OldUiPrizeTabOpensAPrizesDialogOrSaysWhereTheyCome()
	{
		PhoneAccount();
		using (Player p = OldUi(true)) {
			// no prize yet: the prize tab shows a toast saying where prizes come from.
			MyToys(p, "loadAward");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"使用奖品娃娃BOSS兑换的奖品会显示在这里哦～\""));
		}
		// the prize is given between the two sessions, so the second player loads it at sign-in.
		GivePrize(20);
		using (Player p = OldUi(true)) {
			MyToys(p, "loadAward");
			string s = p.Do("dump");
			Assert.Contains("ShelfItem(Clone) [MyToyAwardItem]", s);
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.3");
			s = p.Do("dump");
			Assert.Contains("MyAwardDialog(Clone) [MyAwardDialog", s);
			Assert.True(Shows(s, "mGOAwardNameObj", "text=\"毛绒熊公仔\""));
			Assert.True(Shows(s, "mGOAwardStatusObj", "text=\"已发货\""));
			p.Do("send MyAwardDialog(Clone) doClose");
			p.Do("wait 0.3");
			Assert.DoesNotContain("MyAwardDialog", p.Do("dump"));
		}
	}

	// --- showing a prize off ---

	[Fact]
	public void ShowingOffAPrizeTakesThePhotoAndUploadsIt()
	{
		using (Player p = NewUi()) {
			JObject order = GivePrize(20);
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "showOff", ""));
			// the item's show-off button (doClick goes to toCamera)
			p.Do("send " + Item(order) + " toCamera");
			p.Do("wait 0.2");
			// the send returns the device log, in which the photo taken shows up.
			string photo = p.Do("send AwardCamerDialog1 goCamera");
			Assert.Contains("[device] photo ", photo);
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("ShowOff [AwardCamerDialog2", s);
			Assert.True(Shows(s, "award", "texture=(480x640)"));
			Assert.Contains("text=\"晒奖图片已经提交\n通过审核可以得到5钻石奖励\"", s);
			Assert.True(Shows(s, "spriteIcon", "sprite=photo frame"));
			// my prizes again: shown off, no button any more
			Assert.False(Shows(s, "showOff", ""));
			lock (server.State) {
				JObject shown = server.State.ShowOffs.First();
				Assert.Equal((string)order["orderId"], (string)shown["orderId"]);
				// the uploaded record points at the photo file and carries the order's id.
				Assert.EndsWith("photo1.png", (string)shown["iconUrl"]);
				Assert.Equal(0, (int)Me.PrizeOrders.Single()["showOffStatus"]);
			}
		}
	}

	[Fact]
	public void ClosingTheShowOffBeforeTheUploadWarns()
	{
		using (Player p = NewUi()) {
			JObject order = GivePrize(20);
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			p.Do("send " + Item(order) + " toCamera");
			p.Do("wait 0.2");
			p.Do("send AwardCamerDialog1 goCamera");
			// closed right after the camera call with no wait, so the upload has not finished and
			// the warning appears.
			p.Do("send ShowOff doCloseShowOff");
			p.Do("wait 0.2");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"中断可能会导致晒奖失败··\""));
		}
	}

	[Fact]
	public void OldShowOffDialogNeedsAPhotoThenPostsTheText()
	{
		PhoneAccount();
		// GivePrize uses Me, so it needs the account PhoneAccount made just before.
		JObject order = GivePrize(20);
		using (Player p = OldUi()) {
			p.Do("send MainChoose(Clone) toGoldMachine");
			p.Do("wait 1");
			p.Do("send NewStyleLevelList(Clone) ShowTaskEd");
			p.Do("wait 1");
			p.Do("send " + Item(order) + " showOff");
			p.Do("wait 0.3");
			// submitting before any photo is taken only shows a toast, and no record is stored for
			// the order.
			p.Do("send ShowOff doSubmit");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"先拍摄一张奖品照片吧~\""));
			lock (server.State) {
				Assert.Empty(server.State.ShowOffs.Where(o => (string)o["orderId"] == (string)order["orderId"]));
			}
		}
		using (Player p = OldUi()) {
			p.Do("send MainChoose(Clone) toGoldMachine");
			p.Do("wait 1");
			p.Do("send NewStyleLevelList(Clone) ShowTaskEd");
			p.Do("wait 1");
			p.Do("send " + Item(order) + " showOff");
			p.Do("wait 0.3");
			p.Do("send ShowOff takeCamera");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "showoffTextureObj", "texture=photo1(480x640)"));
			// the text typed here is what the stored record's "content" must hold.
			p.Do("type ShowOff/inputObj 终于到手啦");
			p.Do("send ShowOff doSubmit");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.DoesNotContain("ShowOff [", s);
			Assert.Contains("text=\"晒将成功啦，审核通过就能获得金币奖励哦~\"", s);
			lock (server.State) {
				Assert.Equal("终于到手啦", (string)server.State.ShowOffs.First()["content"]);
			}
		}
	}

	// --- the toy map ---

	[Fact]
	public void ToyMapShowsCountsAndLocksAndPages()
	{
		lock (server.State) {
			// four more toys of ToyLevel 5, ids 17 to 20, push the map past one page of sixteen.
			for (int id = 17; id <= 20; id++) {
				server.State.Seed.Toys.Add(new ToySeed { Id = id, Name = "toy" + id, ToyLevel = 5, MidIconUrl = server.BaseUrl + "img/toy/" + id + ".png" });
			}
		}
		using (Player p = NewUi()) {
			GiveToys(0, 0, 0, 3);
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			p.Do("send AwardMySelf(Clone) toyMap");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			// the first page holds labels 0 to 15, and slot 0 shows the three toys just given.
			Assert.True(Shows(s, "label0", "text=\"3\""));
			Assert.True(Shows(s, "label15", "text=\"0\""));
			Assert.True(Shows(s, "toyLevel6", "text=\"Lv2\""));       // toy 7: level 1
			Assert.True(Shows(s, "toyLevel12", "text=\"Lv4\""));      // toy 13: level 3
			Assert.DoesNotContain("toyLevel0 [", s);
			p.Do("send AwardToyMap(Clone) toRight");
			p.Do("wait 0.7");
			s = p.Do("dump");
			Assert.True(Shows(s, "label3", "text=\"0\""));
			// the second page holds the four added toys, labels 0 to 3, and ToyLevel 5 shows as
			// Lv6.
			Assert.True(Shows(s, "toyLevel3", "text=\"Lv6\""));
			Assert.DoesNotContain("label4 [", s);
			Assert.True(Shows(s, "mGORightButton", "sprite=jiantouzuoyou-03"));
			p.Do("send AwardToyMap(Clone) toLeft");
			p.Do("wait 0.7");
			Assert.True(Shows(p.Do("dump"), "label0", "text=\"3\""));
		}
	}

	[Fact]
	public void ToyMapWithFewerThanSixteenToys()
	{
		using (Player p = NewUi()) {
			lock (server.State) {
				// keeps only the first five seed toys, so the map has labels 0 to 4.
				server.State.Seed.Toys.RemoveRange(5, server.State.Seed.Toys.Count - 5);
			}
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("send AwardCenter(Clone) myAward");
			p.Do("wait 0.5");
			p.Do("send AwardMySelf(Clone) toyMap");
			string log = p.Do("wait 0.7");
			// the log returned by the wait must hold no exception line.
			Assert.DoesNotContain("[exception]", log);
			string s = p.Do("dump");
			Assert.True(Shows(s, "label4", "text=\"0\""));
			Assert.DoesNotContain("label5 [", s);
			// one page: the right arrow stays on it and shows the end
			p.Do("send AwardToyMap(Clone) toRight");
			p.Do("wait 0.7");
			s = p.Do("dump");
			Assert.True(Shows(s, "label4", "text=\"0\""));
			Assert.True(Shows(s, "mGORightButton", "sprite=jiantouzuoyou-04"));
			p.Do("send AwardToyMap(Clone) back");
			p.Do("wait 0.5");
			// kept so the failing callback can put the toys back after setting them to null.
			var toys = Me.Toys;
			AsksAgainAfterAnError(p, "AwardMySelf(Clone) toyMap", failing => Me.Toys = failing ? null : toys, "AwardToyMap");
		}
	}

	// an error answer (the server fails while failing(true) holds) takes the overlay away, and the button asks again
	void AsksAgainAfterAnError(Player p, string button, Action<bool> failing, string page)
	{
		// failing(true) runs under the lock, and its change holds until failing(false).
		lock (server.State) failing(true);
		p.Do("send " + button);
		p.Do("wait 0.7");
		// an error answer must take the loading overlay away.
		Assert.DoesNotContain("Loading2", p.Do("dump"));
		lock (server.State) failing(false);
		p.Do("send " + button);
		p.Do("wait 0.7");
		// page is the name without "(Clone)"; after the server works again the same button opens
		// it.
		Assert.Contains(page + "(Clone) [", p.Do("dump"));
	}

	// --- top lists, the show-off wall, the marquee ---

	void Rival(string name, int toys, long gold, long exchanges, int vip)
	{
		lock (server.State) {
			GameServer.Account a = server.State.NewAccount(12, "rival-" + name, name);
			// Toys[1] is the count of toy id 1 that the toy list ranks by.
			a.Toys[1] = toys;
			a.PaidGold = gold;
			a.Exchanges = exchanges;
			a.Vip = vip;
			// the VIP level runs out one day later: 24 × 3600 × 1000 = 86,400,000, added to
			// State.Now.
			a.VipExpire = State.Now() + 24L * 3600 * 1000;
		}
	}

	[Fact]
	public void TopListsRankByToysGoldAndExchanges()
	{
		Rival("小明", 10, 500, 1, 2);
		Rival("小红", 5, 900, 3, 0);
		using (Player p = new Player(server)) {
			PressStart(p);
			p.Do("send StartPage onBtnRank");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.True(Shows(s, "toySpriteButton", "sprite=lebel-wawabang-2"));
			// with 10 toys against 5, the first rival's name, VIP figure and count are on the toy
			// list.
			Assert.True(Shows(s, "topLabel", "text=\"小明\""));
			Assert.True(Shows(s, "figure", "sprite=figure_vip2"));
			Assert.True(Shows(s, "number", "text=\"10\""));
			Assert.Contains("sprite=gemstone-02", s);
			p.Do("send AwardTop(Clone) toGold");
			p.Do("wait 0.3");
			s = p.Do("dump");
			Assert.Contains("text=\"900\"", s);
			Assert.Contains("sprite=gemstone-00", s);
			p.Do("send AwardTop(Clone) toExchange");
			p.Do("wait 0.3");
			s = p.Do("dump");
			Assert.True(Shows(s, "exchangeSpriteButton", "sprite=label-duijiangbang-2"));
			Assert.Contains("text=\"3\"", s);
			Assert.Contains("sprite=gemstone-03", s);
		}
	}

	[Fact]
	public void OldTopShowsExchangeAndGoldListsButNoPkList()
	{
		Rival("小明", 10, 500, 1, 2);
		Rival("小红", 5, 900, 3, 0);
		PhoneAccount();
		using (Player p = OldUi()) {
			p.Do("send ScenesMain onBtnHelpClick");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("NewTop(Clone) [NewTop", s);
			Assert.True(Shows(s, "mGOSprtTitle", "sprite=new_top_title"));
			Assert.True(Shows(s, "name", "text=\"小红\""));
			// the exchange list opens first here, and 3 exchanges put the second rival above the
			// one with 1.
			Assert.True(s.IndexOf("text=\"小红\"") < s.IndexOf("text=\"小明\""));
			Assert.True(Shows(s, "sprite", "sprite=1"));
			p.Do("send NewTop(Clone) loadGoldGird");
			p.Do("wait 0.3");
			s = p.Do("dump");
			Assert.True(Shows(s, "goldButtonObj", "sprite=btn_small_bg"));
			// on the gold list 900 again puts the second rival above 500.
			Assert.True(s.IndexOf("text=\"小红\"") < s.IndexOf("text=\"小明\""));
			p.Do("send NewTop(Clone) loadPKGird");
			p.Do("wait 0.3");
			Assert.Contains("text=\"暂无PK榜\"", p.Do("dump"));
		}
	}

	[Fact]
	public void ShowOffWallTurnsAndTheMarqueeTellsTheExchanges()
	{
		PhoneAccount();
		using (Player p = OldUi()) {
			// the marquee runs from the start, on the sign-in page too
			Assert.Contains("text=\"恭喜 [ffffff]", p.Do("dump"));
			p.Do("send MainChoose(Clone) toShareReward");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Contains("ShowOffItemNew(Clone) [ShowOffItem]", s);
			Assert.True(Shows(s, "nameTextObj", "text=\"毛绒熊公仔\""));
			Assert.True(Shows(s, "bottomTextObj", "text=\"终于夹到啦！\""));
			// showNextRight moves to the second show-off, and showNextLeft comes back to the
			// first.
			p.Do("send ShowRewardList(Clone) showNextRight");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.True(Shows(s, "nameTextObj", "text=\"蓝牙音箱\""));
			Assert.DoesNotContain("text=\"毛绒熊公仔\"", s);
			p.Do("send ShowRewardList(Clone) showNextLeft");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "nameTextObj", "text=\"毛绒熊公仔\""));
		}
		lock (server.State) {
			// nobody signed in twice: the marquee asked nothing that needs a session
			Assert.Single(server.State.Accounts);
		}
	}

	// --- my toys by machine ---

	[Fact]
	public void MyToysShowSilverAndGoldMachinesOrSayWhereToysCome()
	{
		PhoneAccount();
		using (Player p = OldUi(true)) {
			MyToys(p);
			string s = p.Do("dump");
			Assert.Contains("ShelfItem(Clone) [MyToyLevelItem]", s);
			// the silver tab lists the machine of the toys PhoneAccount's player holds.
			Assert.True(Shows(s, "name", "text=\"新手娃娃机\""));
			p.Do("send MyToyAndAward(Clone) loadGoldToy");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.DoesNotContain("MyToyLevelItem", s);
			Assert.Contains("text=\"在奖品娃娃机中夹到娃娃会显示在这里哦～\"", s);
		}
		// one toy in slot 8 of gold machine 1, 0 is enough for that machine to appear in the gold
		// tab.
		GiveToys(1, 0, 8, 1);
		using (Player p = OldUi(true)) {
			MyToys(p, "loadGoldToy");
			string s = p.Do("dump");
			Assert.True(Shows(s, "goldButtonObj", "sprite=btn_small_bg"));
			Assert.True(Shows(s, "name", "text=\"毛绒熊奖品机\""));
		}
	}

	[Fact]
	public void AMachinesNineToysWithTheBossUnlockedFromThem()
	{
		PhoneAccount();
		// three of slot 0, one each of slots 1 to 7, and none of slot 8.
		GiveToys(0, 0, 0, 3);
		for (int i = 1; i < 8; i++) {
			GiveToys(0, 0, i, 1);
		}
		using (Player p = OldUi(true)) {
			MyToys(p);
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			Assert.True(Shows(s, "level_name", "text=\"新手娃娃机\""));
			// one MyToyItem for each of the nine slots.
			Assert.Equal(9, s.Split("[MyToyItem]").Length - 1);
			Assert.True(Shows(s, "show", "sprite=boss"));
			Assert.True(Shows(s, "locked", "sprite=boss_lock"));
			Assert.True(Shows(s, "name", "text=\"x3\""));
			// clicking MyToyItem4 unlocks the boss; Locked becomes 1 on the server.
			p.Do("click MyToyItem4");
			p.Do("wait 2.5");
			s = p.Do("dump");
			Assert.True(Shows(s, "mGOLblToast", "text=\"恭喜，BOSS解锁了！它将马上出现在你的娃娃机内哦～\""));
			Assert.DoesNotContain("sprite=boss_lock", s);
			Assert.True(Shows(s, "name", "text=\"x2\""));
			Assert.Equal(8, s.Split("text=\"x0\"").Length - 1);
			lock (server.State) {
				Assert.Equal(1, Me.UserLevel(0, 0).Locked);
				// slot 0 keeps 2 of its 3 toys after the unlock.
				Assert.Equal(2, Me.UserLevel(0, 0).Cnt[0]);
			}
		}
	}

	[Fact]
	public void ABossNotReadyOpensItsDialog()
	{
		PhoneAccount();
		// a single toy is too few to unlock, so the boss opens its dialog and Locked stays 0.
		GiveToys(0, 0, 0, 1);
		using (Player p = OldUi(true)) {
			MyToys(p);
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.7");
			p.Do("click MyToyItem4");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			Assert.Contains("MyToyDialog(Clone) [MyToyDialog", s);
			Assert.True(Shows(s, "toyNameObj", "text=\"熊大王\""));
			lock (server.State) {
				Assert.Equal(0, Me.UserLevel(0, 0).Locked);
			}
		}
	}

	[Fact]
	public void SellingToysKeepsTheLastOne()
	{
		PhoneAccount();
		GiveToys(0, 0, 0, 2);
		using (Player p = OldUi(true)) {
			MyToys(p);
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.7");
			p.Do("click MyToyItem0");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			Assert.True(Shows(s, "toyNameObj", "text=\"小黄鸭\""));
			Assert.True(Shows(s, "toyPriceObj", "text=\"6\""));
			// selling one toy for 6 takes silver from 100 to 106, and slot 0 from 2 to 1.
			Assert.True(Shows(s, "totalSilverObj", "text=\"100\""));
			Assert.Contains("mGOSellToyBut", s);
			Assert.DoesNotContain("mGOExchangeAwardBut", s);
			p.Do("send MyToyDialog(Clone) sellToy");
			p.Do("wait 0.8");
			s = p.Do("dump");
			Assert.True(Shows(s, "totalSilverObj", "text=\"106\""));
			Assert.True(Shows(s, "name", "text=\"x1\""));
			lock (server.State) {
				Assert.Equal(106, Me.Balance1);
				Assert.Equal(1, Me.UserLevel(0, 0).Cnt[0]);
			}
			p.Do("send MyToyDialog(Clone) sellToy");
			p.Do("wait 0.3");
			// with one toy left the sale is refused and Cnt[0] stays 1.
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"最后一个娃娃不能卖出\""));
			p.Do("send MyToyDialog(Clone) Close");
			p.Do("wait 1");
			Assert.DoesNotContain("MyToyDialog", p.Do("dump"));
			// a toy not caught yet
			p.Do("click MyToyItem1");
			p.Do("wait 0.7");
			Assert.DoesNotContain("mGOSellToyBut", p.Do("dump"));
			p.Do("wait 2.5");
			p.Do("send MyToyDialog(Clone) sellToy");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"没有可卖出娃娃\""));
			lock (server.State) {
				Assert.Equal(1, Me.UserLevel(0, 0).Cnt[0]);
			}
		}
	}

	[Fact]
	public void AGoldBossIsExchangedForThePrizeWhenPhoneAndAddressAreSet()
	{
		PhoneAccount();
		// the gold machine's slot 8 toy is the one its dialog offers to exchange.
		GiveToys(1, 0, 8, 1);
		using (Player p = OldUi(true)) {
			MyToys(p, "loadGoldToy");
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.7");
			p.Do("click MyToyItem4");
			p.Do("wait 0.7");
			Assert.Contains("mGOExchangeAwardBut", p.Do("dump"));
			// no address yet
			p.Do("send MyToyDialog(Clone) exchangeAward");
			p.Do("wait 0.3");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"先去个人资料里补充手机号和领奖信息才行哦\""));
			lock (server.State) {
				Assert.Empty(Me.PrizeOrders);
			}
		}
		// the address is set between the two sessions, so the second player can exchange.
		SetAddress();
		using (Player p = OldUi(true)) {
			MyToys(p, "loadGoldToy");
			p.Do("click ShelfItem(Clone)");
			p.Do("wait 0.7");
			p.Do("click MyToyItem4");
			p.Do("wait 0.7");
			p.Do("send MyToyDialog(Clone) exchangeAward");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.True(Shows(s, "mGOLblToast", "text=\"恭喜，兑换成功\""));
			Assert.Contains("YanhuaPanel(Clone) [Yanhua]", s);
			Assert.DoesNotContain("MyToyDialog", s);
			lock (server.State) {
				Assert.Equal("毛绒熊公仔", (string)Me.PrizeOrders.Single()["name"]);
				// the exchange spends the slot 8 toy.
				Assert.Equal(0, Me.UserLevel(1, 0).Cnt[8]);
			}
		}
	}

	// --- the reward of a finished gold machine ---

	[Fact]
	public void AFinishedGoldMachineGivesThePrizeInTheChosenKind()
	{
		PhoneAccount();
		SetAddress();
		// one toy in each of the nine slots of gold machine 1, 0 finishes it.
		GiveMachine(1, 0, 1);
		using (Player p = OldUi()) {
			p.Do("send MainChoose(Clone) toGoldMachine");
			p.Do("wait 1");
			p.Do("send item_0 BtnClicked");
			p.Do("wait 1");
			string s = p.Do("dump");
			Assert.Contains("UserExchangeDialog [UserExchangeDialog]", s);
			Assert.True(Shows(s, "lbl_name", "text=\"棕色\""));
			Assert.True(Shows(s, "lbl_name", "text=\"白色\""));
			// type_1 is the second style; its name is written into the order's sendInfo.
			p.Do("click type_1/sprite");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.True(Shows(s, "mGOLblContent", "text=\"在“已完成的奖品”中查看奖品的详细情况！\""));
			Assert.True(Shows(s, "mGOSprtContent", "sprite=duihuanchenggong"));
			p.Do("wait 1");
			Assert.DoesNotContain("UserExchangeDialog", p.Do("dump"));
			lock (server.State) {
				Assert.Contains("款式：白色", (string)Me.PrizeOrders.Single()["sendInfo"]);
				// the machine's status and the player's level both become 1 after the reward.
				Assert.Equal(1, Me.UserLevel(1, 0).Status);
				Assert.Equal(1, Me.Level);
			}
		}
	}

	[Fact]
	public void AFailedRewardSaysSo()
	{
		PhoneAccount();
		SetAddress();
		GiveMachine(1, 0, 1);
		using (Player p = OldUi()) {
			p.Do("send MainChoose(Clone) toGoldMachine");
			p.Do("wait 1");
			p.Do("send item_0 BtnClicked");
			p.Do("wait 1");
			// the toys went meanwhile
			lock (server.State) {
				// slot 3 is emptied after the dialog opened, so the server refuses the reward and
				// no order is made.
				Me.UserLevel(1, 0).Cnt[3] = 0;
			}
			p.Do("click type_0/sprite");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"兑换失败~\""));
			p.Do("wait 1");
			Assert.DoesNotContain("UserExchangeDialog", p.Do("dump"));
			lock (server.State) {
				Assert.Empty(Me.PrizeOrders);
			}
		}
	}

	// --- big-prize winners ---

	[Fact]
	public void BigPrizeWinnersNewestFirst()
	{
		PhoneAccount();
		lock (server.State) {
			foreach (string name in new string[] { "小明", "小红" }) {
				// both records are the same but for the nickname, including an equal updateTime.
				server.State.Prizes.Add(JObject.FromObject(new { levelType = 2, levelNum = 0, rewardType = 8, uId = 99, userNickname = name,
					userIconUrl = server.BaseUrl + "img/figure/99.png", goodId = 22, goodIconUrl = server.BaseUrl + "img/good/22.png", money = 0.0,
					content = "兑换了平板电脑", updateTime = 1700000000000L }));
			}
		}
		using (Player p = OldUi()) {
			p.Do("send MainChoose(Clone) toBigRewardMachineList");
			p.Do("wait 0.7");
			Assert.True(Shows(p.Do("dump"), "mGOLblRewardInfo", "text=\"2人得奖\""));
			p.Do("send BigRewardMachineItem(Clone) toPrizeDetail");
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.Equal(2, s.Split("[PrizeInfoItem]").Length - 1);
			// with equal updateTime values, the check expects the later-added record above the
			// earlier one.
			Assert.True(s.IndexOf("mGOLblNickname [UILabel] text=\"小红\"") < s.IndexOf("mGOLblNickname [UILabel] text=\"小明\""));
			Assert.Contains("text=\"2023-11-1", s);
			p.Do("send PrizeInfoList(Clone) doClose");
			p.Do("wait 0.3");
			Assert.DoesNotContain("PrizeInfoList", p.Do("dump"));
		}
	}

	// --- feedback for a gold prize ---

	[Fact]
	public void GoldPrizeFeedbackNeedsTextAndAValidPhone()
	{
		PhoneAccount();
		using (Player p = OldUi()) {
			p.Do("send ScenesMain toStoreGold");
			p.Do("wait 1");
			// HolderOf gives the path of the store item holding the label with that text, and the
			// click uses that path.
			string item = HolderOf(p.Do("dump"), "text=\"金币换手机\"");
			p.Do("click " + item);
			p.Do("wait 0.5");
			string s = p.Do("dump");
			Assert.True(Shows(s, "titleLabelObj", "text=\"留下手机号，客服会联系您用金币兑换手机\""));
			// the phone field starts with the account's phone.
			Assert.True(Shows(s, "inputPhoneObj", "input=\"" + Phone + "\""));
			p.Do("send FeedbackByGold(Clone) sendFeedback");
			p.Do("wait 0.2");
			// empty content is refused before any phone check.
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"请填写反馈信息\""));
			p.Do("wait 3.3");
			p.Do("type inputContentObj 想要白色的");
			// five digits are refused as a phone number.
			p.Do("type inputPhoneObj 12345");
			p.Do("send FeedbackByGold(Clone) sendFeedback");
			p.Do("wait 0.2");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"手机号码不对哦\""));
			p.Do("wait 3.3");
			// a type with no text clears the field.
			p.Do("type inputPhoneObj");
			p.Do("send FeedbackByGold(Clone) sendFeedback");
			p.Do("wait 0.2");
			Assert.True(Shows(p.Do("dump"), "mGOLblToast", "text=\"请填写手机号码哦\""));
			lock (server.State) {
				// none of the three refused sends stored anything.
				Assert.Empty(server.State.Feedbacks);
			}
			p.Do("wait 3.3");
			p.Do("type inputPhoneObj 13912345678");
			p.Do("send FeedbackByGold(Clone) sendFeedback");
			p.Do("wait 0.5");
			s = p.Do("dump");
			Assert.True(Shows(s, "mGOLblToast", "text=\"谢谢您的反馈！\""));
			Assert.DoesNotContain("FeedbackByGold", s);
			lock (server.State) {
				// one stored feedback, holding the typed content and the phone line.
				string[] f = server.State.Feedbacks.Single();
				Assert.Contains("想要白色的", f);
				Assert.Contains("手机号码：13912345678", f);
				Assert.Contains(server.State.Stats, x => x.Contains("onClickFeedback"));
			}
		}
	}

	// --- the target prize in a machine ---

	[Fact]
	public void TheTargetPrizeShowsInsideAMachine()
	{
		using (Player p = NewUi()) {
			// one toy of slot 0 is given before the first session, which finds no target set.
			GiveToys(0, 0, 0, 1);
			p.Do("send MainPage(Clone) toMachine");
			p.Do("wait 4");
			p.Do("send Manager goFavorites");
			p.Do("wait 0.3");
			Assert.Contains("text=\"你还没设定过目标奖品哦～\"", p.Do("dump"));
		}
		GiveToys(0, 0, 3, 2);   // the last slot's toy complete, the first's not: no exchange
		using (Player p = NewUi()) {
			p.Do("send MainPage(Clone) toAwaydCenter");
			p.Do("wait 0.5");
			p.Do("click AwardCycleItem/award0");
			p.Do("wait 0.7");
			// too few toys for the first prize, so the exchange press sets it as the target; the
			// back presses then run with no waits between them.
			p.Do("send AwardExchangeNew(Clone) exchange");
			p.Do("send AwardExchangeNew(Clone) back");
			p.Do("send AwardCenter(Clone) back");
			p.Do("wait 0.3");
			p.Do("send MainPage(Clone) toMachine");
			p.Do("wait 4");
			p.Do("send Manager goFavorites");
			p.Do("wait 0.7");
			string s = p.Do("dump");
			Assert.Contains("AwardExchangeInner [AwardExchangeInner", s);
			Assert.True(Shows(s, "name", "text=\"毛绒熊公仔\""));
			// slot 0 has 1 of 2 in red and slot 3 has 2 of 2, so the button offers no exchange.
			Assert.True(Shows(s, "toyLabel0", "text=\"[FF0000]1[-]/2\""));
			Assert.True(Shows(s, "toyLabel3", "text=\"2/2\""));
			Assert.True(Shows(s, "exchangeButton", "sprite=reward2"));
			p.Do("send AwardExchangeInner back");
			p.Do("wait 0.3");
			Assert.DoesNotContain("AwardExchangeInner", p.Do("dump"));
		}
	}
}
