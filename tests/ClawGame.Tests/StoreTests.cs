// The store and payment: the goods catalogue, the new store (diamonds, gold, clamps), the old store page (shelf, silver,
// box keys, VIP), buying with money through each billing service (which answers unpaid unless a test marks the order paid),
// the VIP offers, the App Store notice and the store guide.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using ServerAccount = GameServer.Account;
using static Screen;
using Xunit;

public class StoreTests : IDisposable
{
	const string Main = "MainPage(Clone)";
	const string Store = "GameStore(Clone)";
	const string Phone = "13800000001";
	readonly Server server = new Server();

	public StoreTests()
	{
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
	}

	// ---- players

	/// <summary>The device's UC account (new UI), made before the sign-in, past the guides; change it under the lock.</summary>
	ServerAccount UcAccount()
	{
		lock (server.State) {
			ServerAccount a = server.State.NewAccount(15, "device-account-1", null);
			a.ExtraStatus = 1;
			a.AwardDay = State.Day(State.Now());   // today's login award taken
			return a;
		}
	}

	/// <summary>A phone account (old UI) with a password, past the guides.</summary>
	ServerAccount PhoneAccount()
	{
		lock (server.State) {
			ServerAccount a = server.State.NewAccount(12, Phone, null);
			a.Phone = Phone;
			// OldUi types "secret1" and the account holds its MD5 in lower-case hex, so the two
			// must change together.
			a.Password = Md5("secret1");
			a.ExtraStatus = 1;
			return a;
		}
	}

	static string Md5(string s)
	{
		// Two lower-case hex digits per byte: the 16 bytes give 32 characters.
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
	}

	/// <summary>New UI from the start, on a device of that channel (113000000 App Store, 113100340 China Telecom) when one is named: the Start button signs in through UC; a player past the guide lands on the main page.</summary>
	Player NewUi(string channel = null, string dataPath = null)
	{
		// With no channel the default device file is used.
		Player p = new Player(server, "Main2", dataPath, channel == null ? null : Player.Device("channel", channel));
		PressStart(p);
		return p;
	}

	/// <summary>Old UI from the start: phone sign-in.</summary>
	Player OldUi()
	{
		Player p = new Player(server, "ScenesMain");
		p.Do("send LoginCamera showPhoneLogin");
		p.Do("type mGOIptPhone " + Phone);
		p.Do("type mGOIptPasswd secret1");
		p.Do("send PhoneLogin(Clone) doLoginWithPhone");
		p.Do("wait 2.5");
		return p;
	}

	/// <summary>The old store page: ScenesMain's store button.</summary>
	static string OpenOldStore(Player p)
	{
		p.Do("send ScenesMain toStoreGold");
		p.Do("wait 1");
		return p.Do("dump");
	}

	/// <summary>The shelf's item at row (0-based), place i (1..3).</summary>
	static string Shelf(int row, int i)
	{
		// Shelf(1, 3) is "ShelfRow1/ShelfItem3/ShelfItem(Clone)".
		return "ShelfRow" + row + "/ShelfItem" + i + "/ShelfItem(Clone)";
	}

	Order[] Orders()
	{
		// Copied to an array under the lock, so the test never walks the collection while the
		// server adds an order.
		return server.Read(() => server.State.Orders.Values.ToArray());
	}

	// ---- reading the screen

	/// <summary>Whether the object so named shows a picture (the server's blank 16x16 image).</summary>
	static bool Picture(string dump, string name)
	{
		// The object must carry a UITexture that holds a 16x16 texture.
		return Regex.IsMatch(dump, "^ *" + Regex.Escape(name) + @" \[[^\]]*UITexture[^\]]*\] texture=\(16x16\)", RegexOptions.Multiline);
	}

	/// <summary>A store item's name, price and icon: "name price icon".</summary>
	static string Item(string dump, string item)
	{
		string b = Block(dump, item);
		// A label not found adds nothing between the spaces, e.g. " 6 icon". A missing picture
		// shows as "-".
		return Text(b, "name") + " " + Text(b, "price") + " " + (Picture(b, "icon") ? "icon" : "-");
	}

	// ---- the catalogue and the new store

	[Fact]
	public void CatalogueLoadsAtLoginAndTheStoreListsEachTab()
	{
		UcAccount();
		using (Player p = NewUi()) {
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			// The 50 diamonds the new account holds.
			Assert.Equal("50", Text(d, "myPrice"));
			Assert.Equal("shouchongshuangbei1", Sprite(d, "firstRecharge"));   // the first recharge counts double
			// UC channel: the diamonds sold through UC (type 0): diamonds as the name, yuan as the price
			Assert.Equal("60 6 icon", Item(d, "item_1"));
			Assert.Equal("300 30 icon", Item(d, "item_2"));
			Assert.Equal("980 98 icon", Item(d, "item_3"));
			// UC sells three diamond packs, so no fourth slot shows.
			Assert.False(Shows(d, "item_4"));

			p.Do("send " + Store + " toGold");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Equal("label-species-2", Sprite(d, "goldSpriteButton"));
			Assert.False(Shows(d, "firstRecharge"));
			Assert.Equal("100 10 icon", Item(d, "item_1"));   // gold for diamonds
			Assert.Equal("550 50 icon", Item(d, "item_2"));
			Assert.Equal("1200 100 icon", Item(d, "item_3"));

			p.Do("send " + Store + " toJiazi");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Equal("label-clamp-2", Sprite(d, "jiaziSpriteButton"));
			Assert.Equal("体验夹子 50 icon", Item(d, "item_1"));
			Assert.Equal("黄金夹子 200 icon", Item(d, "item_2"));
			Assert.Equal("钻石夹子 500 icon", Item(d, "item_3"));
			Assert.Equal("30天", Text(Block(d, "item_2"), "content"));

			p.Do("send " + Store + " back");
			p.Do("wait 0.3");
			p.Do("send " + Main + " gotoBuyCatcher");   // the machine's "buy a clamp" button
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Equal("label-clamp-2", Sprite(d, "jiaziSpriteButton"));
			Assert.Equal("体验夹子 50 icon", Item(d, "item_1"));
		}
	}

	[Fact]
	public void StoreGuideSendsANewPlayerToTheSettings()
	{
		using (Player p = NewUi()) {   // no account yet: a new player, through the StartPage guide
			EnterMainPage(p);
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "GameStoreGuide2(Clone)"));
			p.Do("send GameStoreGuide2(Clone) step1");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.False(Shows(d, "GameStoreGuide2(Clone)"));
			Assert.Contains("LoginCamera [Setup2", d);
		}
	}

	[Fact]
	public void GetDiamondsPromptOpensTheDiamondTab()
	{
		ServerAccount a = UcAccount();
		lock (server.State) {
			a.Balance0 = 5;   // less than a capsule draw
		}
		using (Player p = NewUi()) {
			p.Do("send " + Main + " gotoCapsule2");
			p.Do("wait 0.5");
			Assert.True(Shows(p.Do("dump"), "GetZuanshiDialog(Clone)"));
			p.Do("send GetZuanshiDialog(Clone) getZuanshi");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.False(Shows(d, "GetZuanshiDialog(Clone)"));
			Assert.Equal("label-diamond-2", Sprite(d, "rmbSpriteButton"));
			Assert.Equal("60 6 icon", Item(d, "item_1"));
		}
	}

	// ---- buying diamonds: each billing service answers unpaid

	[Fact]
	public void UcDiamondsMakeAnOrderThatUcLeavesUnpaid()
	{
		ServerAccount a = UcAccount();
		using (Player p = NewUi()) {
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			// The click's output and the wait's are joined, since the billing call's log line may
			// be printed during either.
			string o = p.Do("click item_2/button") + p.Do("wait 0.5");
			Order order = Orders().Single();
			Assert.Equal("uc", order.Kind);
			Assert.Equal(2, order.GoodId);
			Assert.False(order.Paid);
			Assert.Contains("[UC] pay 30 for order " + order.Id + ": not paid", o);
			// An unpaid order leaves the balance as it was, both on the server and on screen.
			Assert.Equal(50, server.Read(() => a.Balance0));
			Assert.Equal("50", Text(p.Do("dump"), "myPrice"));
		}
	}

	[Fact]
	public void TelecomDiamondsGoThroughBestPayOrCarrierSmsUnpaid()
	{
		ServerAccount a = UcAccount();
		using (Player p = NewUi("113100340")) {
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Equal("50 5 icon", Item(d, "item_1"));   // BestPay
			Assert.Equal("20 2 icon", Item(d, "item_2"));   // carrier SMS
			Assert.Equal("30 3 icon", Item(d, "item_3"));

			// BestPay wants this phone's number first: the settings page asks for it
			p.Do("click item_1/button");
			p.Do("wait 0.3");
			Assert.Equal("确认支付5.0元购买50钻石", Text(Block(p.Do("dump"), "PayYizhifuDialog(Clone)"), "content"));
			p.Do("send PayYizhifuDialog(Clone) payClick");
			p.Do("wait 1");
			d = p.Do("dump");
			Assert.Contains("请先填写本机号码！", Toasts(d));
			Assert.Contains("LoginCamera [Setup2", d);
			p.Do("send LoginCamera iptPhone");
			p.Do("type mGOIpt 13912345678");
			p.Do("send InputDialog2(Clone) doClose");
			p.Do("wait 0.5");
			Assert.Equal("13912345678", server.Read(() => a.Phone));
			p.Do("send LoginCamera goBack");
			p.Do("wait 1");
			p.Do("click item_1/button");
			p.Do("wait 0.3");
			string o = p.Do("send PayYizhifuDialog(Clone) payClick") + p.Do("wait 1");
			// Last, not Single: this picks the second try's order whether or not the first try,
			// stopped for want of a phone number, made one.
			Order bestPay = Orders().Last(x => x.Kind == "yizhifu");
			Assert.Equal(12, bestPay.GoodId);
			Assert.Contains("[pay] bestPayPayAction (BestPayReceiver, bestPaySuccess, " + bestPay.Id + ", 12, -1, clawgame, ", o);
			// The 5.0 yuan goes as 500.
			Assert.Contains(", 13912345678, " + bestPay.Id + ", " + bestPay.Id + ", 500, 1, 50钻石, 1, ", o);
			Assert.Contains("): not paid", o);

			// carrier SMS: the billing SMS carries the order
			p.Do("click item_2/button");
			p.Do("wait 0.3");
			Assert.Equal("确定话费支付2.0元购买20钻石", Text(p.Do("dump"), "okLabel"));
			o = p.Do("send PayDuanDaiDialog(Clone) payClick") + p.Do("wait 1");
			Order sms = Orders().Single(x => x.Kind == "duandai");
			Assert.Equal(13, sms.GoodId);
			Assert.Contains("[pay] sendSmsBackground (10659171001, kttyyzmjp1#" + sms.Id
				+ ", 购买20钻石将收取您2.0元话费，您确定要进行本次操作么？, BestPayReceiver, smsPaySuccess, " + sms.Id + ", 13, -1): not paid", o);

			// No billing service reported paid, so no order is paid and the balance stays 50.
			Assert.All(Orders(), x => Assert.False(x.Paid));
			Assert.Equal(50, server.Read(() => a.Balance0));
		}
	}

	[Fact]
	public void BillingReportsCreditOnlyOrdersTheBillingServiceCallsPaid()
	{
		ServerAccount a = UcAccount();
		lock (server.State) {
			a.Phone = "13912345678";
		}
		using (Player p = NewUi("113100340")) {
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			p.Do("click item_2/button");
			p.Do("wait 0.3");
			p.Do("send PayDuanDaiDialog(Clone) payClick");
			p.Do("wait 0.5");
			Order sms = Orders().Single();
			// the SMS report reaches BestPayReceiver as the native side sends it: the game sends the order on, then asks
			// the account again whatever the answer
			string report = "send BestPayReceiver smsPaySuccess {\"orderId\":\"" + sms.Id + "\",\"goodId\":13,\"otherId\":-1}";
			// The report is sent by hand in the form the native callback uses.
			string o = p.Do(report) + p.Do("wait 0.5");
			Assert.Contains("api/pay/duanDaiCommitOrder\nparam:orderId=" + sms.Id + "&goodId=13\n", o);
			Assert.Contains("api/account/getAccount", o);

			// BestPay's report: the account is asked again only when the server takes the order
			p.Do("click item_1/button");
			p.Do("wait 0.3");
			p.Do("send PayYizhifuDialog(Clone) payClick");
			p.Do("wait 1");
			Order bestPay = Orders().Single(x => x.Kind == "yizhifu");
			report = "send BestPayReceiver bestPaySuccess {\"orderId\":\"" + bestPay.Id + "\",\"goodId\":12,\"otherId\":-1}";
			o = p.Do(report) + p.Do("wait 0.5");
			Assert.Contains("api/pay/yiZhifuCommitOrder\nparam:orderId=" + bestPay.Id + "&goodId=12\n", o);
			// The order is not paid yet, so the server refuses it and the account is not fetched.
			Assert.DoesNotContain("api/account/getAccount", o);
			server.MarkOrderPaid(bestPay.Id);
			// The same report once the order is marked paid: now the account is fetched.
			Assert.Contains("api/account/getAccount", p.Do(report) + p.Do("wait 0.5"));
			// the store opened again shows the account the server answered with
			p.Do("send " + Store + " back");
			p.Do("wait 0.3");
			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			Assert.Equal(server.Read(() => a.Balance0.ToString()), Text(p.Do("dump"), "myPrice"));
		}
	}

	[Fact]
	public void AppStoreChannelShowsItsNoticeOnceAndSellsDiamondsThroughIap()
	{
		ServerAccount a = UcAccount();
		// One data folder for both runs, so the second run sees that the notice was already agreed
		// to.
		string data = Directory.CreateTempSubdirectory("clawgame-").FullName;
		using (Player p = NewUi("113000000", data)) {
			string d = p.Do("dump");
			Assert.True(Picture(Block(d, "AppstoreAlert(Clone)"), "mGOImg"));
			p.Do("send AppstoreAlert(Clone) agree");
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "AppstoreAlert(Clone)"));

			p.Do("send " + Main + " toStoreRmb");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Equal("60 6 icon", Item(d, "item_1"));
			Assert.Equal("300 30 icon", Item(d, "item_2"));
			// The App Store channel offers two packs only.
			Assert.False(Shows(d, "item_3"));
			string o = p.Do("click item_1/button") + p.Do("wait 0.5");
			Order order = Orders().Single();
			Assert.Equal("iap", order.Kind);
			Assert.Equal(10, order.GoodId);
			Assert.Contains("openIap com.clawgame.diamond60", o);
			// StoreKit's answer comes to "Pay" (the store, renamed); a receipt for an order nobody paid: refused
			p.Do("send Pay OnIapResult receipt-1");
			p.Do("wait 0.5");
			Assert.Equal("50", Text(p.Do("dump"), "myPrice"));
			Assert.Equal(50, server.Read(() => a.Balance0));
			server.MarkOrderPaid(order.Id);
			o = p.Do("send Pay OnIapResult receipt-1") + p.Do("wait 0.5");
			Assert.Contains("[toast] 购买成功", o);
			Assert.Equal("170", Text(p.Do("dump"), "myPrice"));   // 60 diamonds, doubled: the first recharge
			Assert.Equal(170, server.Read(() => a.Balance0));
		}
		using (Player p = new Player(server, "Main2", data, Player.Device("channel", "113000000"))) {
			Assert.False(Shows(p.Do("dump"), "AppstoreAlert(Clone)"));   // once
		}
	}

	// ---- spending diamonds

	[Fact]
	public void DiamondsBuyGoldWhileTheyLast()
	{
		ServerAccount a = UcAccount();
		using (Player p = NewUi()) {
			p.Do("send " + Main + " toStoreGold");
			p.Do("wait 0.5");
			p.Do("click item_3/button");   // 100 diamonds
			p.Do("wait 0.3");
			Assert.Contains("钻石不够!", Toasts(p.Do("dump")));
			Assert.Equal(50, server.Read(() => a.Balance0));
			p.Do("click item_1/button");   // 10 diamonds for 100 gold
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Contains("恭喜，兑换成功!", Toasts(d));
			Assert.Equal("40", Text(d, "myPrice"));
			Assert.Equal(40, server.Read(() => a.Balance0));
			// Gold rises by the 100 bought, to 200.
			Assert.Equal(200, server.Read(() => a.Balance1));
		}
	}

	[Fact]
	public void DiamondsBuyAVipClampWhichTheClampTabThenShowsAndTheMachineUses()
	{
		ServerAccount a = UcAccount();
		lock (server.State) {
			a.Balance0 = 200;
		}
		using (Player p = NewUi()) {
			p.Do("send " + Main + " gotoBuyCatcher");
			p.Do("wait 0.5");
			p.Do("click item_3/button");   // 500 diamonds
			p.Do("wait 0.3");
			Assert.Contains("钻石不够!", Toasts(p.Do("dump")));
			p.Do("click item_2/button");   // 200 diamonds, VIP 2 for 30 days
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Contains("恭喜你，获得VIP2夹子", Toasts(d));
			string item = Block(d, "item_2");
			Assert.Equal("剩余时间", Text(item, "price"));
			// Just under 30 days left reads as 29 days 23 hours; the time shown is rounded down.
			Assert.Equal("29天23小时", Text(item, "time"));
			Assert.False(Shows(item, "button"));
			Assert.True(Shows(Block(d, "item_3"), "button"));
			Assert.Equal("0", Text(d, "myPrice"));
			Assert.Equal(0, server.Read(() => a.Balance0));
			Assert.Equal(2, server.Read(() => a.Vip));
			// 30 days is 2,592,000,000 ms. The minute of slack covers the time between the
			// purchase and this check.
			Assert.InRange(server.Read(() => a.VipExpire) - State.Now(), 30 * 86400000L - 60000, 30 * 86400000L);
			// the machine takes the clamp of that level
			p.Do("send " + Store + " back");
			p.Do("wait 1");
			p.Do("send " + Main + " toMachine");
			d = p.Do("wait 8") + p.Do("dump");
			Assert.DoesNotContain("[exception]", d);
			Assert.Contains("Claw2 [ClawForceControl", Block(d, "Motion"));
			p.Do("gui yellow_btn_1g-hd");
			p.Do("wait 1");
			// The coin costs one gold: 99 is what remains of the account's 100.
			Assert.Equal(99, server.Read(() => a.Balance1));
		}
	}

	[Fact]
	public void TheServerSpendsTheBalanceItHoldsNotTheOneShown()
	{
		ServerAccount a = UcAccount();
		using (Player p = NewUi()) {
			p.Do("send " + Main + " toStoreGold");
			p.Do("wait 0.5");
			lock (server.State) {
				// Changed after the store has shown 50, so the screen and the server now disagree.
				a.Balance0 = 5;   // spent elsewhere since the store showed 50
			}
			p.Do("click item_1/button");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.DoesNotContain("恭喜，兑换成功!", Toasts(d));
			Assert.Equal("50", Text(d, "myPrice"));   // refused: nothing taken off
			p.Do("send " + Store + " toJiazi");
			p.Do("wait 0.5");
			p.Do("click item_1/button");
			p.Do("wait 0.5");
			d = p.Do("dump");
			Assert.Contains("购买夹子失败", Toasts(d));
			Assert.True(Shows(Block(d, "item_1"), "button"));   // still for sale
		}
	}

	// ---- the old store page

	[Fact]
	public void OldStorePageShowsTheShelfAfterPhoneLogin()
	{
		PhoneAccount();
		using (Player p = OldUi()) {
			string d = OpenOldStore(p);
			Assert.Equal("shangcheng", Sprite(d, "mGOSprtTitle"));
			// three a row, in the catalogue's order: gold for yuan, silver exchanges, VIP for gold, ...
			string[] prices = { "6", "30", "98", "10", "50", "100", "50", "200", "500" };
			string[] coins = { "rmb26x26", "rmb26x26", "rmb26x26", "silver_37x38", "silver_37x38", "silver_37x38", "gold_37x38", "gold_37x38", "gold_37x38" };
			// k / 3 picks the row and k % 3 + 1 the place. For example, k = 4 is row 1, place 2,
			// the 50-silver exchange.
			for (int k = 0; k < prices.Length; k++) {
				string b = Block(d, "ShelfRow" + k / 3);
				b = Block(b, "ShelfItem" + (k % 3 + 1));
				Assert.Equal(prices[k], Text(b, "name"));
				Assert.Equal(coins[k], Sprite(b, "money_icon"));
				Assert.True(Picture(b, "icon"));
			}
			string row4 = Block(d, "ShelfRow4");
			Assert.Equal("活动专区", Text(Block(row4, "ShelfItem2"), "name"));   // the web link shows its name
		}
	}

	[Fact]
	public void OldStoreExchangesGoldForSilverOnceADay()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = OldUi()) {
			OpenOldStore(p);
			p.Do("click " + Shelf(1, 3));   // 100 gold: more than the player has
			p.Do("wait 0.5");
			Assert.Contains("钱币不够了", Toasts(p.Do("dump")));
			p.Do("wait 3");   // the toast goes
			p.Do("click " + Shelf(1, 1));   // 10 gold for 100 silver
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Contains("恭喜，兑换到100金币", Toasts(d));
			// Gold 50 − 10 = 40; silver 100 + 100 = 200.
			Assert.Equal("40", Text(d, "mGOLblAccountGold"));
			Assert.Equal("200", Text(d, "mGOLblAccountSilver"));
			Assert.Equal(40, server.Read(() => a.Balance0));
			Assert.Equal(200, server.Read(() => a.Balance1));
			// Three seconds again, since a toast still showing would drop the next one.
			p.Do("wait 3");
			p.Do("click " + Shelf(1, 1));
			p.Do("wait 0.5");
			Assert.Contains("每天只能兑换一次", Toasts(p.Do("dump")));
			Assert.Equal(40, server.Read(() => a.Balance0));
			Assert.Equal(200, server.Read(() => a.Balance1));
		}
	}

	[Fact]
	public void OldStoreSellsBoxKeysForGoldAndOpensItsWebLink()
	{
		ServerAccount a = PhoneAccount();
		lock (server.State) {
			a.Balance0 = 30;
		}
		using (Player p = OldUi()) {
			OpenOldStore(p);
			string o = p.Do("click " + Shelf(4, 2));
			Assert.Contains("[open url] " + server.BaseUrl + "web/event.html?userId=" + a.Id, o);
			p.Do("click " + Shelf(4, 1));   // a box key, 20 gold
			p.Do("wait 0.5");
			Assert.Contains("恭喜，获得宝箱钥匙一枚", Toasts(p.Do("dump")));
			Assert.Equal(1, server.Read(() => a.BoxKeys));
			// 30 − 20 = 10 gold left, which is too few for a second key.
			Assert.Equal(10, server.Read(() => a.Balance0));
			p.Do("wait 3");
			p.Do("click " + Shelf(4, 1));
			p.Do("wait 0.5");
			Assert.Contains("金币不足，购买宝箱钥匙失败", Toasts(p.Do("dump")));
			Assert.Equal(1, server.Read(() => a.BoxKeys));
			Assert.Equal(10, server.Read(() => a.Balance0));
		}
	}

	[Fact]
	public void OldStoreSellsVipForGold()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = OldUi()) {
			OpenOldStore(p);
			p.Do("click " + Shelf(2, 2));   // 200 gold
			p.Do("wait 0.5");
			Assert.Contains("金币不足，购买会员失败", Toasts(p.Do("dump")));
			Assert.False(Shows(p.Do("dump"), "PayVipDialog(Clone)"));
			p.Do("wait 3");
			p.Do("click " + Shelf(2, 1));   // the trial membership, 50 gold
			p.Do("wait 0.3");
			Assert.Equal("是否购买体验会员？", Text(p.Do("dump"), "labObj"));
			p.Do("send PayVipDialog(Clone) doConfirm");
			p.Do("wait 0.5");
			string d = p.Do("dump");
			Assert.Contains("恭喜你，购买会员成功", Toasts(d));
			Assert.False(Shows(d, "PayVipDialog(Clone)"));
			Assert.Equal("huiyuanbiaoshi", Sprite(d, "mGOSprtVip"));   // the member's mark by the name
			Assert.Equal("0", Text(d, "mGOLblAccountGold"));
			Assert.Equal(1, server.Read(() => a.Vip));
			Assert.Equal(0, server.Read(() => a.Balance0));
		}
	}

	[Fact]
	public void GoldForMoneyThroughTheAlipayPageOrAPhoneCardIsCreditedOnlyWhenPaid()
	{
		ServerAccount a = PhoneAccount();
		using (Player p = OldUi()) {
			OpenOldStore(p);
			p.Do("click " + Shelf(0, 1));   // 60 gold for 6 yuan
			p.Do("wait 0.3");
			Assert.Contains("Pay [PaymentDialog", p.Do("dump"));
			// Alipay's web page: the device opens it; the page says unpaid
			string o = p.Do("send mGOPanelDialog/Pay doZfb") + p.Do("wait 1");
			Order wap = Orders().Single();
			Assert.Equal("wap", wap.Kind);
			Assert.Equal(1, wap.GoodId);
			Assert.Contains("[device] binding page " + server.BaseUrl + "pay/wap.jsp?orderId=" + wap.Id, o);
			Assert.DoesNotContain("UnitySendMessage", o);   // the page names no one to answer

			// a phone recharge card
			p.Do("send mGOPanelDialog/Pay doSjCard");
			p.Do("wait 0.3");
			p.Do("send SelectCardDialog(Clone) doMobile");
			p.Do("wait 0.3");
			string d = p.Do("dump");
			Assert.Equal("卡类型：移动充值卡", Text(d, "labelTypeObj"));
			Assert.Equal("6元", Text(d, "labelPriceObj"));
			// A card number with letters and a three-digit password are refused before any order
			// is made.
			p.Do("type inputNoObj 12345abc");
			p.Do("type inputPwdObj 999");
			p.Do("type mGOInputOther 10");
			p.Do("send InputCardDialog(Clone) doSubmit");
			p.Do("wait 0.3");
			Assert.Contains("输入有误，请重试", Toasts(p.Do("dump")));
			Assert.Single(Orders());
			p.Do("wait 3");
			// two cards, one toast apart (a toast shown drops the next); Yeepay took the second
			foreach (string card in new string[] { "1234567890123", "2234567890123" }) {
				p.Do("type inputNoObj " + card);
				p.Do("type inputPwdObj 99988877766");
				p.Do("type mGOInputOther 10");
				p.Do("send InputCardDialog(Clone) doSubmit");
				// Submits 3.5 seconds apart, so the first toast is gone before the second submit's
				// toast shows.
				p.Do("wait 3.5");
			}
			Order[] cardOrders = Orders().Where(x => x.Kind == "yeepay-SZX").ToArray();
			Assert.Equal(2, cardOrders.Length);
			server.MarkOrderPaid(cardOrders[1].Id);
			// The first card went 3.5 + 3.5 + 13.5 = 20.5 seconds ago, so its unpaid answer shows
			// now. The second card's answer follows 3.5 seconds later.
			p.Do("wait 13.5");   // the dialog asks Yeepay 20 seconds after the card went
			Assert.Contains("订单未支付", Toasts(p.Do("dump")));
			Assert.Equal(50, server.Read(() => a.Balance0));
			p.Do("wait 3.5");
			Assert.Contains("支付成功", Toasts(p.Do("dump")));
			Assert.Equal(170, server.Read(() => a.Balance0));   // 60 gold, doubled: the first recharge
			// The Alipay page's order stays unpaid; only the card order marked paid was credited.
			Assert.False(server.Read(() => wap.Paid));
		}
	}

	// ---- the VIP offers of the gold machine list, by VIP state

	[Fact]
	public void VipOffersFollowTheVipStateAndLeadToTheirPurchase()
	{
		ServerAccount a = PhoneAccount();
		// not a member: join (trial for gold, monthly for money)
		using (Player p = OldUi()) {
			string d = VipOffer(p);
			Assert.Contains("Pay [VipJiaruDialog", d);
			p.Do("send mGOPanelDialog/Pay joinDay");
			p.Do("wait 0.3");
			Assert.Equal("是否购买体验会员？", Text(p.Do("dump"), "labObj"));
			p.Do("send PayVipDialog(Clone) doClose");
			// Reopens the VIP offer after the trial dialog was closed.
			p.Do("click mGOBtnMyToy");
			p.Do("wait 0.3");
			p.Do("send mGOPanelDialog/Pay joinMoon");
			p.Do("wait 0.3");
			Assert.Contains("Pay [PaymentDialog", p.Do("dump"));
			p.Do("send mGOPanelDialog/Pay doZfb");
			p.Do("wait 0.5");
			Assert.Equal(17, Orders().Last().GoodId);   // the monthly membership
		}
		// a trial member: hours left, and the lifetime membership
		lock (server.State) {
			a.Vip = 1;
			// Five and a half hours left reads as 5 hours.
			a.VipExpire = State.Now() + (5 * 60 + 30) * 60000L;
		}
		using (Player p = OldUi()) {
			string d = VipOffer(p);
			string offer = Block(d, "Pay");
			Assert.Contains("VipYitianDialog", offer);
			Assert.Equal("体验会员", Text(offer, "labelVipType"));
			Assert.Equal("距离到期还有5小时", Text(offer, "labelVipStatus"));
			p.Do("send mGOPanelDialog/Pay joinYear");
			p.Do("wait 0.3");
			p.Do("send mGOPanelDialog/Pay doZfb");
			p.Do("wait 0.5");
			Assert.Equal(18, Orders().Last().GoodId);
		}
		// a monthly member: days left
		lock (server.State) {
			a.Vip = 10;
			// Ten days and one hour left reads as 10 days.
			a.VipExpire = State.Now() + (10 * 24 + 1) * 3600000L;
		}
		using (Player p = OldUi()) {
			string offer = Block(VipOffer(p), "Pay");
			Assert.Contains("VipBaoyueDialog", offer);
			Assert.Equal("包月会员", Text(offer, "labelVipType"));
			Assert.Equal("距离到期还有10天", Text(offer, "labelVipStatus"));
			p.Do("send mGOPanelDialog/Pay joinYear");
			p.Do("wait 0.3");
			Assert.Contains("Pay [PaymentDialog", p.Do("dump"));
		}
		// a lifetime member: nothing more to buy
		lock (server.State) {
			a.Vip = 100;
			a.VipExpire = State.Now() + 3650 * 86400000L;
		}
		using (Player p = OldUi()) {
			Assert.Contains("VipZhongshenDialog(Clone) [VipDialog", VipOffer(p));
			p.Do("send VipZhongshenDialog(Clone) doClose");
			p.Do("wait 0.3");
			Assert.False(Shows(p.Do("dump"), "VipZhongshenDialog(Clone)"));
		}
	}

	/// <summary>The gold machine list's VIP button.</summary>
	static string VipOffer(Player p)
	{
		p.Do("send MainChoose(Clone) toGoldMachine");
		p.Do("wait 1");
		p.Do("click mGOBtnMyToy");
		p.Do("wait 0.3");
		return p.Do("dump");
	}

	// ---- inside a machine

	[Fact]
	public void ShortOfGoldInAMachineLeadsToTheStore()
	{
		ServerAccount a = UcAccount();
		lock (server.State) {
			// No gold, so the first coin is refused.
			a.Balance1 = 0;
		}
		using (Player p = NewUi()) {
			p.Do("send " + Main + " toMachine");
			p.Do("wait 8");
			p.Do("gui yellow_btn_1g-hd");   // a coin in
			p.Do("wait 1");
			string d = p.Do("dump");
			Assert.Equal("金币不够啦，去商城看看吧～", Text(Block(d, "GetCoinDialog(Clone)"), "content"));
			p.Do("send GetCoinDialog(Clone) getCoin");
			p.Do("wait 4.5");
			d = p.Do("dump");
			Assert.True(Shows(d, Store));
			Assert.Equal("label-diamond-2", Sprite(d, "rmbSpriteButton"));
			Assert.Equal("60 6 icon", Item(d, "item_1"));
		}
	}
}
