// The machines: the choose-machine hub, the machine lists, starting a silver / gold / big-reward machine, a round in the
// machine (pay, move, drop, win or miss), refresh, claws, the way back, toy detail and sale, the big-reward exchange,
// the tutorials and the balance bar with its silver refill.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using ServerAccount = GameServer.Account;
using static Screen;
using Xunit;

public class MachineTests : IDisposable
{
	/// <summary>
	/// Phone number of the single account every test signs in with; SignIn and Account both find it
	/// with FindPhone, so all server reads in a test hit the same account.
	/// </summary>
	const string Phone = "13800000001";
	/// <summary>
	/// Object name of the choose-machine hub; tests reach it with "send Hub &lt;method&gt;"
	/// commands and check for it after going home.
	/// </summary>
	const string Hub = "MainChoose(Clone)";
	/// <summary>
	/// Object name shared by the silver and gold machine lists; its ShowTaskEd and ShowTaskIng
	/// methods switch between the finished and running tabs.
	/// </summary>
	const string List = "NewStyleLevelList(Clone)";
	/// <summary>
	/// xUnit builds a new MachineTests for each test, so each test gets its own Server, and changes
	/// to its State or Seed do not carry into other tests.
	/// </summary>
	readonly Server server = new Server();

	public MachineTests()
	{
		// Started before any test body runs, because SignIn locks and edits server.State and then
		// a Player connects to this server.
		server.Start();
	}

	public void Dispose()
	{
		// Called by xUnit after each test, so one test's server is stopped before the next one
		// starts.
		server.Stop();
	}

	// ---- the choose-machine hub

	[Fact]
	public void HubGivesTheSilverGiftAndOpensEachList()
	{
		// With Balance1 at 10 the hub's silver button carries the gift sprite. Pressing it pays
		// the gift instead of opening the list: 10 + 30 = 40 silver, on the server and in the
		// hub's silver label.
		using (Player p = SignIn(a => a.Balance1 = 10)) {
			Assert.Equal("silver_gift1", Sprite(p.Do("dump"), "mBtnSilver"));
			string gift = Do(p, "send " + Hub + " toSilverMachine", "wait 0.5", "dump");
			Assert.Equal(40, server.Read(() => Account().Balance1));
			Assert.Equal("bingo！30银币到账，快去疯狂夹娃娃吧～", Toast(gift));
			Assert.Equal("40", Text(gift, "mGOLblAccountSilver"));
			Assert.Equal("silver_toy_machine_1", Sprite(gift, "mBtnSilver"));
			// Each row is a hub button, the object its panel should hold, and the title sprite it
			// should show; null means the panel has no title to check.
			string[,] buttons = { { "toSilverMachine", List, "silver_machine_title" }, { "toGoldMachine", List, "gold_machine_title" },
				{ "toBigRewardMachineList", "BigRewardMachineList(Clone)", "big_reward_machine_title" }, { "toPK", "NewPKList(Clone)", null },
				{ "toShareReward", "ShowRewardList(Clone)", null } };
			// Each button is pressed from the hub and then left through the home button. The next
			// press therefore starts from the hub again, which the Contains assertion checks.
			for (int i = 0; i < buttons.GetLength(0); i++) {
				string shown = Do(p, "send " + Hub + " " + buttons[i, 0], "wait 1.5", "dump");
				Assert.Contains(buttons[i, 1] + " [", Block(shown, "mGOPanelContent"));
				if (buttons[i, 2] != null) {
					Assert.Equal(buttons[i, 2], Sprite(shown, "mGOSprtTitle"));
				}
				Assert.Contains(Hub, Do(p, "send ScenesMain onBtnHomeClick", "wait 1.2", "dump"));
			}
		}
	}

	[Fact]
	public void HubSilverButtonIsPlainWhileTheGiftIsNotDue()
	{
		// A fresh account starts with 100 silver, so the gift is not due. The button keeps its
		// plain sprite, no getSilverBack call is made, and the list opens.
		using (Player p = SignIn()) {
			Assert.Equal("silver_toy_machine_1", Sprite(p.Do("dump"), "mBtnSilver"));
			string list = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "dump");
			Assert.DoesNotContain("api/account/getSilverBack", list);
			Assert.Equal(100, server.Read(() => Account().Balance1));
			Assert.Contains(List, list);
		}
	}

	// ---- the machine lists

	[Fact]
	public void SilverListShowsTheLevelsWithTheirToysFoldsAndTabs()
	{
		// Level 1 marks silver level 0 as passed. The setup also puts 3 of toy index 2 in row 1
		// and 2 of toy index 0 in row 2; the label checks below find these counts as "x3" and
		// "x2".
		using (Player p = SignIn(a => { a.Level = 1; a.UserLevel(0, 1).Cnt[2] = 3; a.UserLevel(0, 2).Cnt[0] = 2; })) {
			string list = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "dump");
			Assert.Equal("进行中的任务", Text(list, "mGOLblLeft"));
			// running: the player's level and above (level 0 is passed); the first row open with its toys, the next folded
			Assert.Equal("", Block(list, "item_0"));
			// The rows are named item_N after the level number, so the passed level's item_0 is
			// missing from the running tab. The level label shows number + 1, so row 1 reads
			// "等级2".
			string row1 = Block(list, "item_1"), row2 = Block(list, "item_2");
			Assert.Equal("森林娃娃机", Text(row1, "mGOLblTitle"));
			Assert.Equal("等级2", Text(row1, "mGOLblLvl"));
			Assert.Equal("x 50", Text(row1, "mGOLblRewardNum"));
			Assert.Equal("start1", Sprite(row1, "Child0"));
			// Nine counter labels, one for each toy slot. Cnt[2] = 3 shows up as the third entry.
			Assert.Equal(new[] { "x0", "x0", "x3", "x0", "x0", "x0", "x0", "x0", "x0" }, Labels(row1, "mGOLbl"));
			Assert.Equal("fold_normal", Sprite(row2, "Child0"));
			Assert.Empty(Labels(row2, "mGOLbl"));
			// unfolding a row shows its toys and its button
			row2 = Block(Do(p, "send item_2 BtnClicked", "wait 0.5", "dump"), "item_2");
			Assert.Equal(new[] { "x2", "x0", "x0", "x0", "x0", "x0", "x0", "x0", "x0" }, Labels(row2, "mGOLbl"));
			Assert.Equal("start_lock", Sprite(row2, "Child0"));
			// the finished tab: the levels passed
			list = Do(p, "send " + List + " ShowTaskEd", "wait 1", "dump");
			Assert.Equal("新手娃娃机", Text(Block(list, "item_0"), "mGOLblTitle"));
			Assert.Equal("", Block(list, "item_1"));
			list = Do(p, "send " + List + " ShowTaskIng", "wait 1", "dump");
			Assert.Equal("", Block(list, "item_0"));
			Assert.NotEqual("", Block(list, "item_1"));
			// two switches within the list's delay: its rows once
			list = Do(p, "send " + List + " ShowTaskEd", "wait 0.2", "send " + List + " ShowTaskIng", "wait 1", "dump");
			// The pattern matches item_1 only at the start of an indented dump line. Exactly one
			// match means the second switch did not leave a doubled set of rows.
			Assert.Single(Regex.Matches(list, @"^ *item_1 \[", RegexOptions.Multiline));
		}
	}

	[Fact]
	public void GoldListShowsMachinesVipCountAndBadgeAndThePrizesWon()
	{
		// The setup gives the account a membership and one prize order, which later fill the VIP
		// badge and the finished tab. AddPrizeOrder's arguments are passed as they stand.
		using (Player p = SignIn(a => { a.GiveVip(10, 30); server.State.AddPrizeOrder(a, 20, "棕色"); })) {
			string list = Do(p, "send " + Hub + " toGoldMachine", "wait 1.5", "dump");
			Assert.Equal("进行中的奖品", Text(list, "mGOLblLeft"));
			Assert.Equal("毛绒熊奖品机", Text(Block(list, "item_0"), "mGOLblTitle"));
			Assert.Equal("全员开放", Text(Block(list, "item_0"), "mGOLblVip"));
			Assert.Equal("会员专享", Text(Block(list, "item_1"), "mGOLblVip"));
			Assert.Equal("fold_normal", Sprite(Block(list, "item_1"), "Child0"));
			Assert.Matches("^当前会员人数已达 \\d+ 位！$", Text(list, "mGOLabelVipCount"));
			// The badge sprite name carries the membership value given to GiveVip.
			Assert.Equal("vip_10", Sprite(list, "mGOBtnMyToy"));
			// the prizes won
			list = Do(p, "send " + List + " ShowTaskEd", "wait 1.5", "dump");
			Assert.Equal("毛绒熊公仔", Text(list, "mGOLblTitle"));
			Assert.Contains("已发货", Text(list, "mGOLblContent"));
		}
	}

	// ---- starting a silver machine

	[Fact]
	public void SilverRowAtThePlayersLevelLoadsItsToysAndOpensTheMachine()
	{
		using (Player p = SignIn()) {
			// item_0 is the player's own level and is already open, so one click starts it. The
			// dump is taken 0.3 s later, while the loading scene is still fetching the level's
			// toys.
			string loading = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "send item_0 BtnClicked", "wait 0.3", "dump");
			Assert.Contains("LoadingScene [LoadingScene", loading);
			Assert.Contains("api/play/getLevelRelativeToys", loading);
			// The server records the chosen row (the first silver row) before the machine scene
			// exists.
			Assert.Equal(new[] { 0, 0 }, server.Read(() => Account().Chosen));
			// The four-second wait covers the loading scene; after it the machine shows 8 toys and
			// the Start and refresh buttons.
			string machine = Do(p, "wait 4", "dump");
			Assert.Contains("Manager [LevelCatcher", machine);
			Assert.Equal(8, Toys(machine).Length);
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua2_1-hd" }, Buttons(machine));
			Assert.Equal("新手娃娃机", server.Read(() => Account().Round.Level.Name));
		}
	}

	[Fact]
	public void SilverRowAboveThePlayersLevelIsRefused()
	{
		using (Player p = SignIn()) {
			// The first click on item_1 unfolds the folded row and the second presses its button.
			// The level check therefore runs only on the second click.
			string refused = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "send item_1 BtnClicked", "wait 0.5",
				"send item_1 BtnClicked", "wait 0.3", "dump");
			Assert.Equal("等级不够哦，先做前面的任务吧~", Toast(refused));
			Assert.DoesNotContain("LoadingScene [", refused);
			// The refusal happens before any server call that chooses a level, so Chosen stays
			// null.
			Assert.Null(server.Read(() => Account().Chosen));
		}
	}

	[Fact]
	public void FinishedSilverRowPaysItsRewardAndShowsTheLevelUp()
	{
		// Filling every toy counter of silver level 0 with 1 completes the row. The row then shows
		// the level-up sprite in place of start.
		using (Player p = SignIn(a => Array.Fill(a.UserLevel(0, 0).Cnt, 1))) {
			string list = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "dump");
			Assert.Equal("shengji1", Sprite(Block(list, "item_0"), "Child0"));
			string done = Do(p, "send item_0 BtnClicked", "wait 1", "dump");
			// Finishing the row raises Level 0 to 1 and pays 30 gold (50 to 80). It sets the row's
			// status to 1 and shows the level-up animation with the new level, 1 + 1 = 2.
			Assert.Equal(1, server.Read(() => Account().Level));
			Assert.Equal(80, server.Read(() => Account().Balance0));
			Assert.Equal(1, server.Read(() => Account().UserLevel(0, 0).Status));
			Assert.Contains("LevelUpAnim(Clone) [LevelUPAnim]", done);
			Assert.Contains("mGOLblContent [UILabel] text=\"您现在已经是2级了！\n同时奖励30金币！\"", done);
			Assert.Equal("shengjichenggong", Sprite(done, "mGOSprtContent"));
			Assert.Equal("80", Text(done, "mGOLblAccountGold"));
		}
	}

	// ---- starting a gold machine

	[Fact]
	public void OpenGoldMachineGoesToTheGoldSceneAndShowsItsPicture()
	{
		using (Player p = SignIn()) {
			// showGoldMachineInfo opens the picture dialog without entering the machine. Once the
			// image has a texture, the loading indicator is gone.
			string info = Do(p, "send " + Hub + " toGoldMachine", "wait 1.5", "send item_0 showGoldMachineInfo", "wait 0.5", "dump");
			Assert.Contains("MachineInfo(Clone) [MachineInfo]", info);
			Assert.Contains("/img/level/desc_1_0.png", info);
			Assert.Contains("texture=", Block(info, "mGOSprtContent"));
			Assert.Equal("", Block(info, "mGOLoading"));
			// The dialog is closed first. Since item_0 is the open first row, a single click then
			// enters the gold machine.
			string machine = Do(p, "send MachineInfo(Clone) doClose", "wait 0.5", "send item_0 BtnClicked", "wait 4.5", "dump");
			Assert.Contains("Manager [LevelCatcher", machine);
			Assert.Equal("毛绒熊奖品机", server.Read(() => Account().Round.Level.Name));
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua5_1-hd" }, Buttons(machine));
		}
	}

	[Fact]
	public void LockedGoldMachineIsUnlockedForItsCostWhenTheGoldIsThere()
	{
		// The setup gives 150 gold and a membership, so the only gate left on gold row 1 is its
		// level. The dialog offers to unlock it for 100 gold.
		using (Player p = SignIn(a => { a.Balance0 = 150; a.GiveVip(10, 30); })) {
			string ask = Do(p, "send " + Hub + " toGoldMachine", "wait 1.5", "send item_1 BtnClicked", "wait 0.5", "send item_1 BtnClicked",
				"wait 0.3", "dump");
			Assert.Equal("这个机器要求3级才可以玩，您也可以花100金币来解锁", Text(Block(ask, "AlertDialog(Clone)"), "mLblContent"));
			Assert.Equal("start_lock", Sprite(Block(ask, "item_1"), "Child0"));
			Assert.Equal("btn_unlock", Sprite(Block(ask, "AlertDialog(Clone)"), "mBtnOk"));
			// closed: nothing unlocked; the row asks again
			string closed = Do(p, "send AlertDialog(Clone) onClose", "wait 0.2", "dump");
			Assert.False(Shows(closed, "AlertDialog(Clone)"));
			Assert.Equal(0, server.Read(() => Account().UserLevel(1, 1).CreateDate));
			// The row is clicked once more so the dialog comes back, and onClick is its OK button.
			// The unlock takes 150 - 100 = 50 gold and sets a CreateDate.
			string unlocked = Do(p, "send item_1 BtnClicked", "wait 0.3", "send AlertDialog(Clone) onClick", "wait 1", "dump");
			Assert.Equal("恭喜您解锁成功", Toast(unlocked));
			Assert.False(Shows(unlocked, "AlertDialog(Clone)"));
			Assert.Equal(50, server.Read(() => Account().Balance0));
			Assert.NotEqual(0, server.Read(() => Account().UserLevel(1, 1).CreateDate));
			Assert.Equal("50", Text(unlocked, "mGOLblAccountGold"));
			// now open to the player (the list made again, the row folded)
			string machine = Do(p, "send item_1 BtnClicked", "wait 0.5", "send item_1 BtnClicked", "wait 4.5", "dump");
			Assert.Equal("会员专享奖品机", server.Read(() => Account().Round.Level.Name));
			Assert.Contains("Manager [LevelCatcher", machine);
		}
	}

	[Fact]
	public void LockedGoldMachineStaysLockedWithoutTheGold()
	{
		using (Player p = SignIn()) {
			// A fresh account has 50 gold, below the 100 cost. Pressing OK is refused, the balance
			// stays at 50, and CreateDate stays 0.
			string refused = Do(p, "send " + Hub + " toGoldMachine", "wait 1.5", "send item_1 BtnClicked", "wait 0.5", "send item_1 BtnClicked",
				"wait 0.3", "send AlertDialog(Clone) onClick", "wait 1", "dump");
			Assert.Equal("金币不够未解锁", Toast(refused));
			Assert.Equal(50, server.Read(() => Account().Balance0));
			Assert.Equal(0, server.Read(() => Account().UserLevel(1, 1).CreateDate));
		}
	}

	[Fact]
	public void MembersOnlyGoldMachineRefusesAPlayerWhoIsNoMemberAndOffersMembership()
	{
		// Level 2 is shown as level 3, which meets the level requirement of gold row 1. The
		// refusal that remains is the membership one, followed by the join-membership dialog.
		using (Player p = SignIn(a => a.Level = 2)) {
			string refused = Do(p, "send " + Hub + " toGoldMachine", "wait 1.5", "send item_1 BtnClicked", "wait 0.5", "send item_1 BtnClicked",
				"wait 0.5", "dump");
			Assert.Equal("这个机器为会员专享，您需要升级为会员才能够玩哦～", Toast(refused));
			Assert.Contains("VipJiaruDialog", Block(refused, "mGOPanelDialog"));
			Assert.Null(server.Read(() => Account().Chosen));
		}
	}

	// ---- the big-reward machine

	/// <summary>The big-reward machine's time window, in days from the server's start (the seed has -1..6).</summary>
	void Window(double start, double end)
	{
		// The seed is changed under the State lock, like every other State write in these tests,
		// before SignIn creates the player that reads it.
		lock (server.State) {
			// UserLevel(2, 0) and Level(2, 0) both refer to the big-reward machine here.
			LevelSeed l = server.State.Seed.Level(2, 0);
			l.StartDays = start;
			l.EndDays = end;
		}
	}

	/// <summary>The hub's big-reward list, then the machine's detail.</summary>
	static string[] BigReward(Player p)
	{
		// The list comes first so that BigRewardMachineItem(Clone) exists before OnClicked is sent
		// to it. Index 0 of the result is the list dump and index 1 is the detail dump.
		string list = Do(p, "send " + Hub + " toBigRewardMachineList", "wait 1.5", "dump");
		return new[] { list, Do(p, "send BigRewardMachineItem(Clone) OnClicked", "wait 1", "dump") };
	}

	[Fact]
	public void BigRewardMachineInItsWindowShowsTimeLeftWinnersAndToysAndOpens()
	{
		// Adding one prize record for this machine's type and number makes the list count one
		// winner.
		using (Player p = SignIn(a => server.State.Prizes.Add(Newtonsoft.Json.Linq.JObject.FromObject(new { levelType = 2, levelNum = 0, uId = 1 })))) {
			string[] shown = BigReward(p);
			Assert.Equal("大奖机", Text(shown[0], "mGOLblTitle"));
			// The seed window ends 6 days after the server start, which is 144 hours. A test
			// starting right away sees between 143:xx:xx and 144:00:00 left, so the pattern allows
			// 143 or 144.
			Assert.Matches("^进行中 剩余14[34]:[0-5]\\d:[0-5]\\d$", Text(shown[0], "mGOLblTimeLess"));
			Assert.Equal("1人得奖", Text(shown[0], "mGOLblRewardInfo"));
			Assert.NotEqual("", Block(shown[0], "mGOBtnClickTo"));
			string detail = Block(shown[1], "BigRewardMachineDetail(Clone)");
			// The detail holds nine toy icons, mGOTxtrIcon0 to mGOTxtrIcon8, and each must have
			// loaded a texture.
			for (int i = 0; i < 9; i++) {
				Assert.Contains("texture=", Block(detail, "mGOTxtrIcon" + i));
			}
			Assert.Contains("/img/good/desc_22.png", shown[1]);
			Assert.Contains("/img/toy/8.png", shown[1]);
			string machine = Do(p, "send BigRewardMachineDetail(Clone) toMachine", "wait 5", "dump");
			Assert.Contains("Manager [LevelCatcher", machine);
			Assert.Equal("大奖机", server.Read(() => Account().Round.Level.Name));
			Assert.Matches("^14[34]:[0-5]\\d:[0-5]\\d$", Text(machine, "mGOLblCountdown"));
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua10_1-hd" }, Buttons(machine));
		}
	}

	[Fact]
	public void BigRewardMachineOutsideItsWindowIsShownSoAndNotEntered()
	{
		// A window from day 1 to day 8 has not begun. The list shows no enter button and no winner
		// line, and toMachine is refused with no Round created.
		Window(1, 8);
		using (Player p = SignIn()) {
			string[] shown = BigReward(p);
			Assert.Equal("未开始", Text(shown[0], "mGOLblTimeLess"));
			Assert.Equal("", Block(shown[0], "mGOBtnClickTo"));
			Assert.Equal("", Block(shown[0], "mGOLblRewardInfo"));
			string refused = Do(p, "send BigRewardMachineDetail(Clone) toMachine", "wait 0.5", "dump");
			Assert.Equal("本期还没开始呢", Toast(refused));
			Assert.Null(server.Read(() => Account().Round));
		}
		// A window from 8 days ago to half a day ago is over. It is checked with a second sign-in,
		// which reuses the same account on the same server.
		Window(-8, -0.5);
		using (Player p = SignIn()) {
			string[] shown = BigReward(p);
			Assert.Equal("已结束", Text(shown[0], "mGOLblTimeLess"));
			string refused = Do(p, "send BigRewardMachineDetail(Clone) toMachine", "wait 0.5", "dump");
			Assert.Equal("本期已经结束", Toast(refused));
			Assert.Null(server.Read(() => Account().Round));
		}
	}

	// ---- a round in the machine

	[Fact]
	public void RoundPaysMovesTheClawByTouchDropsItAndEnds()
	{
		using (Player p = SignIn()) {
			// Enter returns only the command output, so a dump is appended to read the machine
			// screen.
			string machine = Enter(p, "toSilverMachine", "item_0") + p.Do("dump");
			Assert.Equal(8, Toys(machine).Length);
			Assert.Equal(8, server.Read(() => Account().Round.Toys.Count));
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua2_1-hd" }, Buttons(machine));
			// Start takes 1 silver (100 to 99). It swaps the Start and refresh buttons for the
			// drop button and draws the idle stick texture.
			string paid = Pay(p) + p.Do("dump");
			Assert.Equal(99, server.Read(() => Account().Balance1));
			Assert.Equal("99", Text(paid, "coinCountLabel"));
			Assert.Equal(new[] { "drop-hd" }, Buttons(paid));
			Assert.Contains("imgui texture controller-hd ", paid);
			// a finger on the stick pushed right moves the claw right, lifted it stops
			Assert.Contains("imgui texture controller_right-hd ", Do(p, "touch down 2 30", "touch move 35 30", "wait 0.3", "dump"));
			Assert.Contains("imgui texture controller_forward-hd ", Do(p, "touch move 2 60", "wait 0.3", "dump"));
			Assert.Contains("imgui texture controller-hd ", Do(p, "touch up 2 60", "wait 0.2", "dump"));
			// dropped: down, closed, up, over the chute, open; then the next round waits for Start
			Assert.Empty(Buttons(Do(p, "gui drop-hd", "wait 0.5", "dump")));
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua2_1-hd" }, Buttons(Do(p, "wait 8.5", "dump")));
		}
	}

	[Fact]
	public void StartWithoutTheSilverForACatchOpensTheGetCoinDialogAndTheShop()
	{
		// Zero silver, with LastSilverBack set to now, keeps a free refill from covering the
		// catch. Start therefore opens the get-coin dialog inside the toys panel, draws no
		// buttons, and charges nothing.
		using (Player p = SignIn(a => { a.Balance1 = 0; a.LastSilverBack = State.Now(); })) {
			Enter(p, "toSilverMachine", "item_0");
			string refused = Pay(p) + p.Do("dump");
			Assert.Contains("GetCoinDialog(Clone) [GetCoinInnerDialog]", Block(refused, "toysPanel"));
			Assert.Empty(Buttons(refused));
			Assert.Equal(0, server.Read(() => Account().Balance1));
			// the machine's shop: a diamond good asks to go to the store, a gold-for-silver good is paid with the gold owned
			Assert.Equal("rmb26x26", Sprite(Block(refused, "ShelfRow0"), "money_icon"));
			// ShelfRow0 holds a good priced in money, and clicking it only asks about going to the
			// store.
			string asked = Do(p, "click ShelfRow0/ShelfItem1/ShelfItem(Clone)", "wait 0.5", "dump");
			Assert.Equal("是否要前往商城进行购买?", Text(Block(asked, "dialogCamera"), "dialogLabel"));
			// ShelfRow1 holds a gold-for-silver good: 10 gold (50 to 40) buys 100 silver (0 to
			// 100).
			string bought = Do(p, "click ShelfRow1/ShelfItem1/ShelfItem(Clone)", "wait 1", "dump");
			Assert.Equal("恭喜，兑换到100金币", Toast(bought));
			Assert.Equal(100, server.Read(() => Account().Balance1));
			Assert.Equal(40, server.Read(() => Account().Balance0));
		}
	}

	[Fact]
	public void ToyReachingTheChuteIsWonShownAndCountedWithItsExpAndLevelUp()
	{
		// Exp starts at 98, so the single catch below is enough to raise ExpLevel to 1 and bring
		// up the level-up dialog later.
		using (Player p = SignIn(a => a.Exp = 98)) {
			string machine = Enter(p, "toSilverMachine", "item_0") + p.Do("dump");
			string toy = Toys(machine)[0];
			// The first toy in the server's round is read before the catch. Its ToyId and Index
			// are used to check the counters after the toy is won.
			MachineToy held = server.Read(() => Account().Round.Toys[0]);
			// Colliding the toy's object with the Chute stands in for the claw carrying it there.
			// The catch call is made and the result panel fills from the toy's seed.
			string won = Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 3", "collide " + toy + " Chute", "wait 1", "dump");
			Assert.Contains("api/play/catchUserLevelCatchingToy2", won);
			ToySeed caught = server.Read(() => server.State.Seed.Toy(held.ToyId));
			Assert.Equal("夹到了 " + caught.Name, Text(won, "hintContent"));
			Assert.Equal("X " + caught.Price, Text(won, "priceLabel"));
			Assert.Equal("+" + caught.ToyExp, Text(won, "mGOLblExp"));
			Assert.Contains(toy + " [", Block(won, "toyParent"));
			// The level's counter at the toy's index and the account's toy count each go from 0 to
			// 1.
			Assert.Equal(1, server.Read(() => Account().UserLevel(0, 0).Cnt[held.Index]));
			Assert.Equal(1, server.Read(() => Account().ToyCount(held.ToyId)));
			Assert.Equal(1, server.Read(() => Account().ExpLevel));
			Assert.Equal(8, Toys(won).Length);
			// the round ends without a miss; the result closed, the level-up, and the machine filled again
			string ended = p.Do("wait 6");
			Assert.DoesNotContain("api/play/missUserLevelCatchingToy", ended);
			string levelUp = Do(p, "send resultPanel Close", "wait 0.5", "dump");
			Assert.Contains("text=\"恭喜您升到2级！\n有新的娃娃解锁并出现了！\"", levelUp);
			// Confirming the level-up calls enterLevelUp. The machine is then refilled to as many
			// toys as the server's new round holds, and Start and refresh come back.
			string refilled = Do(p, "send mLevelUpDialog doConfirm", "wait 2", "dump");
			Assert.Contains("api/play/enterLevelUp", refilled);
			Assert.Equal("", Block(refilled, "mPanelLevelUp"));
			Assert.Equal(server.Read(() => Account().Round.Toys.Count), Toys(refilled).Length);
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua2_1-hd" }, Buttons(refilled));
		}
	}

	[Fact]
	public void SecondToyOfAKindCaughtInOneVisitIsWonToo()
	{
		using (Player p = SignIn()) {
			string[] toys = Toys(Enter(p, "toSilverMachine", "item_0") + p.Do("dump"));
			string toy = toys.First(t => toys.Count(x => x == t) > 1);   // 8 toys of the 6 kinds level 0 opens: a kind lies twice
			// The kind is the first run of digits in the toy's object name, so "toy1(Clone)" gives
			// 1, which is the id ToyCount takes.
			int kind = int.Parse(Regex.Match(toy, @"\d+").Value);
			for (int i = 1; i <= 2; i++) {
				// Each pass catches a toy of the same kind and closes the result. The count then
				// has to go 1 and then 2, so the second catch in the same visit also counts.
				Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 3", "collide " + toy + " Chute", "wait 7", "send resultPanel Close", "wait 1");
				Assert.Equal(i, server.Read(() => Account().ToyCount(kind)));
			}
		}
	}

	[Fact]
	public void RoundWithoutAToyIsReportedAsAMissAndWaitsForTheNextStart()
	{
		using (Player p = SignIn()) {
			Enter(p, "toSilverMachine", "item_0");
			// A drop with no collision lasts the full cycle and is reported as a miss. No level
			// total grows and the round keeps its 8 toys.
			string missed = Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 9");
			Assert.Contains("api/play/missUserLevelCatchingToy", missed);
			Assert.Equal(0, server.Read(() => Account().UserLevels.Sum(u => u.Tot.Sum())));
			Assert.Equal(8, server.Read(() => Account().Round.Toys.Count));
			// The next Start is charged again: 100 - 1 - 1 = 98.
			Pay(p);
			Assert.Equal(98, server.Read(() => Account().Balance1));
		}
	}

	// ---- refresh, claws, the way back

	[Fact]
	public void RefreshChangeClawAndBackToTheMainPage()
	{
		using (Player p = SignIn()) {
			Enter(p, "toSilverMachine", "item_0");
			// A copy of the round's toys is taken before the refresh, to compare against
			// afterwards.
			MachineToy[] before = server.Read(() => Account().Round.Toys.ToArray());
			// The refresh button marked 2 takes 2 gold (50 to 48) and replaces the round's toys.
			// None of the earlier toys remain, and there are still 8 of them.
			string refreshed = Do(p, "gui shua2_1-hd", "wait 1.5", "dump");
			Assert.Equal(48, server.Read(() => Account().Balance0));
			Assert.Equal("48", Text(refreshed, "mGOLblGoldAccount"));
			Assert.Empty(server.Read(() => Account().Round.Toys.Intersect(before).ToArray()));
			Assert.Equal(8, Toys(refreshed).Length);
			// the claws: each one's cost; the third costs 1 + 2 a catch
			string claws = Do(p, "send Manager ShowChangeCatcher", "wait 0.2", "dump");
			Assert.Equal(new[] { "1", "2", "3", "4", "6" }, Enumerable.Range(0, 5).Select(i => Text(claws, "cost" + i)).ToArray());
			// While the claw panel is open, no IMGUI buttons are drawn.
			Assert.Empty(Buttons(claws));
			// ChangeCatcher2 picks the third claw. The panel closes and the Start button becomes
			// the 3-silver one, which charges 100 - 3 = 97.
			string changed = Do(p, "send Manager ChangeCatcher2", "wait 0.5", "dump");
			Assert.Equal("", Block(changed, "changeCatcherPanel"));
			Assert.Equal(new[] { "yellow_btn_3g-hd", "shua2_1-hd" }, Buttons(changed));
			Pay(p, "yellow_btn_3g-hd");
			Assert.Equal(97, server.Read(() => Account().Balance1));
			// back, through the loading scene, to the new UI's main page
			string back = Do(p, "wait 8.5", "send Manager GoBack", "wait 0.5", "dump");
			Assert.Contains("LoadingScene [LoadingScene", back);
			Assert.Contains("MainPage(Clone) [MainPage2", Do(p, "wait 6", "dump"));
		}
	}

	[Fact]
	public void MembersClawIsTheOneOfTheirMembership()
	{
		// With a membership, the machine builds the membership's claw (Claw2) in place of Claw0
		// and logs no exception. Start still costs 1 silver.
		using (Player p = SignIn(a => a.GiveVip(10, 30))) {
			string machine = Enter(p, "toSilverMachine", "item_0") + p.Do("dump");
			string claws = Block(machine, "Motion");
			Assert.Contains("Claw2 [ClawForceControl", claws);
			Assert.DoesNotContain("Claw0", claws);
			Assert.DoesNotContain("[exception]", machine);
			Pay(p);
			Assert.Equal(99, server.Read(() => Account().Balance1));
		}
	}

	[Fact]
	public void RefreshWithoutTheGoldIsRefused()
	{
		// One gold is less than the refresh cost of 2. The machine's own toast refuses, and both
		// the toys and the gold stay as they were.
		using (Player p = SignIn(a => a.Balance0 = 1)) {
			Enter(p, "toSilverMachine", "item_0");
			MachineToy[] before = server.Read(() => Account().Round.Toys.ToArray());
			string refused = Do(p, "gui shua2_1-hd", "wait 0.5", "dump");
			Assert.Equal("金币不够了，去商城购买一些吧～", Text(Block(refused, "MachineToastCamera"), "mGOLblToast"));
			Assert.Equal(before, server.Read(() => Account().Round.Toys.ToArray()));
			Assert.Equal(1, server.Read(() => Account().Balance0));
		}
	}

	// ---- toy detail, sale, big-reward exchange

	[Fact]
	public void ToyOfAListRowIsShownAndOneIsSold()
	{
		// Three toys at index 0 of silver level 0, together with toy id 1, give the dialog a count
		// of 3 and the toy1 model.
		using (Player p = SignIn(a => { a.UserLevel(0, 0).Cnt[0] = 3; a.AddToy(1, 3); })) {
			// The click path reaches the first toy item inside row item_0's list.
			string shown = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "click item_0/mAutoSizeBG/mGOList/LevelListItem(Clone)", "wait 1", "dump");
			string dialog = Block(shown, "ShowToyModel(Clone)");
			Assert.Equal("3个", Text(dialog, "mGOLblNum"));
			Assert.Equal("6银币", Text(dialog, "mGOLblPrice"));
			Assert.Contains("toy1(Clone)", Block(dialog, "mGOParent"));
			// One sale takes the count from 3 to 2 and pays the price of 6 silver, so the balance
			// goes from 100 to 106.
			string sold = Do(p, "send ShowToyModel(Clone) BtnClicked", "wait 1.5", "dump");
			Assert.Equal("2个", Text(sold, "mGOLblNum"));
			Assert.Equal(2, server.Read(() => Account().UserLevel(0, 0).Cnt[0]));
			Assert.Equal(106, server.Read(() => Account().Balance1));
			Assert.Equal("106", Text(sold, "mGOLblMoney"));
		}
	}

	[Fact]
	public void LastToyOrNoneIsNotSold()
	{
		// With a count of 1 the sale is refused as the last toy, and both the count and the silver
		// stay unchanged.
		using (Player p = SignIn(a => { a.UserLevel(0, 0).Cnt[0] = 1; a.AddToy(1, 1); })) {
			string refused = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "click item_0/mAutoSizeBG/mGOList/LevelListItem(Clone)", "wait 1",
				"send ShowToyModel(Clone) BtnClicked", "wait 0.5", "dump");
			Assert.Equal("最后一个娃娃不能卖出～", Toast(refused));
			Assert.Equal(1, server.Read(() => Account().UserLevel(0, 0).Cnt[0]));
			Assert.Equal(100, server.Read(() => Account().Balance1));
		}
		// The count is set to 0 directly on the server between the two sign-ins. The second SignIn
		// passes no setup, so the account keeps this 0, and the refusal is then for owning none.
		lock (server.State) {
			server.State.FindPhone(Phone).UserLevel(0, 0).Cnt[0] = 0;
		}
		using (Player p = SignIn()) {
			string refused = Do(p, "send " + Hub + " toSilverMachine", "wait 1.5", "click item_0/mAutoSizeBG/mGOList/LevelListItem(Clone)", "wait 1",
				"send ShowToyModel(Clone) BtnClicked", "wait 0.5", "dump");
			Assert.Equal("您貌似没有这个娃娃呢～", Toast(refused));
		}
	}

	[Fact]
	public void BigRewardToyIsExchangedForItsPrizeWithPhoneAndAddress()
	{
		// The setup sets a receiver name and an address, which the exchange requires. The one toy
		// of the big-reward row is spent for a prize order.
		using (Player p = SignIn(a => { a.UserLevel(2, 0).Cnt[0] = 1; a.AddToy(1, 1); a.ReceiverName = "小明"; a.Address = "北京市海淀区"; })) {
			BigReward(p);
			string shown = Do(p, "send BigRewardMachineDetail(Clone) onToy1Clicked", "wait 1.5", "dump");
			Assert.Equal("1个", Text(Block(shown, "ShowToyModelBigReward(Clone)"), "mGOLblNum"));
			// The exchange takes the count from 1 to 0 and adds one prize order with the prize's
			// name. It also adds exactly one record to the server's prize list.
			string done = Do(p, "send ShowToyModelBigReward(Clone) BtnClicked", "wait 1", "dump");
			Assert.Equal(0, server.Read(() => Account().UserLevel(2, 0).Cnt[0]));
			Assert.Equal("娃娃挂件", server.Read(() => (string)Account().PrizeOrders.Single()["name"]));
			Assert.Single(server.Read(() => server.State.Prizes.ToArray()));
			Assert.Contains("text=\"在“已完成的奖品”中查看奖品的详细情况！\"", done);
			Assert.Equal("duihuanchenggong", Sprite(done, "mGOSprtContent"));
		}
	}

	[Fact]
	public void BigRewardExchangeNeedsTheAddress()
	{
		// The same toy without a receiver name or address is refused. The count stays 1 and no
		// prize order is made.
		using (Player p = SignIn(a => { a.UserLevel(2, 0).Cnt[0] = 1; a.AddToy(1, 1); })) {
			BigReward(p);
			string refused = Do(p, "send BigRewardMachineDetail(Clone) onToy1Clicked", "wait 1.5", "send ShowToyModelBigReward(Clone) BtnClicked",
				"wait 0.5", "dump");
			Assert.Equal("先去个人资料里补充手机号和领奖信息才行哦", Toast(refused));
			Assert.Equal(1, server.Read(() => Account().UserLevel(2, 0).Cnt[0]));
			Assert.Empty(server.Read(() => Account().PrizeOrders.ToArray()));
		}
	}

	// ---- the tutorials

	[Fact]
	public void NewPlayerIsTakenThroughTheTutorialInTheMachineToItsEnd()
	{
		// ExtraStatus 0 keeps the guides active; SignIn sets 1 before setup, so this setup
		// overrides it.
		using (Player p = SignIn(a => a.ExtraStatus = 0)) {
			// the first step over the machine, which can be played
			string machine = Enter(p, "toSilverMachine", "item_0") + p.Do("dump");
			Assert.Equal("start_game", Sprite(Block(machine, "start_game_try_again"), "content"));
			Assert.Equal(new[] { "yellow_btn_1g-hd", "shua2_1-hd" }, Buttons(machine));
			// to the "do catch" step; a miss asks to try again, a catch shows the next target
			string step = Do(p, "send GuideSteps tempNext", "send GuideSteps tempNext", "send GuideSteps tempNext", "wait 0.8", "dump");
			Assert.True(Shows(step, "do_catch"));
			string missed = Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 9", "dump");
			Assert.Equal("try_again", Sprite(Block(missed, "start_game_try_again"), "content"));
			p.Do("send GuideSteps tempNext");
			// After the miss the guide is moved on once, and then a real catch shows the
			// next-target panel.
			string caught = Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 3", "collide " + Toys(missed)[0] + " Chute", "wait 6", "dump");
			Assert.True(Shows(caught, "next_target"));
			Assert.False(Shows(caught, "start_game_try_again"));
			// refresh, too heavy, the last catch, the end: committed, then the home page
			string last = Do(p, "send resultPanel Close", "send GuideSteps tempNext", "send GuideSteps tempNext", "send GuideSteps tempNext",
				"send GuideSteps tempNext", "send GuideSteps tempNext", "wait 0.8", "dump");
			Assert.True(Shows(last, "do_catch"));
			string done = Do(p, "gui yellow_btn_1g-hd", "wait 1", "gui drop-hd", "wait 3", "collide " + Toys(last)[0] + " Chute", "wait 6", "dump");
			Assert.True(Shows(done, "finish_panel"));
			// doFinish commits the guide, which sets ExtraStatus to 1, and goes home to the new
			// UI's main page.
			string home = Do(p, "send resultPanel Close", "send GuideSteps doFinish", "wait 7", "dump");
			Assert.Contains("api/user/commitNewerGuide", home);
			Assert.Equal(1, server.Read(() => Account().ExtraStatus));
			Assert.Contains("MainPage(Clone) [MainPage2", home);
		}
	}

	[Fact]
	public void GoldMachineGuideShowsItsFourPanelsOnce()
	{
		using (Player p = SignIn(a => a.ExtraStatus = 0)) {
			string machine = Enter(p, "toGoldMachine", "item_0") + p.Do("dump");
			// On each pass exactly the i-th of the four guide panels is visible. Each step moves
			// the guide to the next panel, and after the fourth step the guide is gone.
			for (int i = 1; i <= 4; i++) {
				string guide = Block(machine, "CatcherLevelGoldGuide2");
				Assert.Equal(Enumerable.Range(1, 4).Select(k => k == i).ToArray(),
					Enumerable.Range(1, 4).Select(k => Block(guide, "mGOPanel" + k) != "").ToArray());
				machine = Do(p, "send CatcherLevelGoldGuide2 step", "wait 0.2", "dump");
			}
			Assert.Equal("", Block(machine, "CatcherLevelGoldGuide2"));
		}
	}

	// ---- the balance bar and the silver refill

	[Fact]
	public void BalanceBarFollowsTheAccountAndTheRefillAddsUpToTheMaximum()
	{
		lock (server.State) {
			// The refill interval is shortened to 3000 so that the 3.5-second waits below cover
			// one refill step.
			server.State.Seed.SilverBack.Interval = 3000;
		}
		// With 24 silver, below the cap of 30, the machine first shows a zero countdown. Once
		// Start is paid, the countdown runs and refills are added.
		using (Player p = SignIn(a => { a.Balance1 = 24; a.LastSilverBack = State.Now() + 3600000; })) {
			string machine = Enter(p, "toSilverMachine", "item_0") + p.Do("dump");
			Assert.Equal("24", Text(machine, "coinCountLabel"));
			Assert.Equal("50", Text(machine, "mGOLblGoldAccount"));
			Assert.Equal("00:00", Text(machine, "mGOLblSilverCountdown"));
			// below the top after a catch: the refill counts down and adds, up to 30
			string counting = Pay(p) + p.Do("dump");
			Assert.Equal("28", Text(counting, "coinCountLabel"));
			Assert.Matches("^00:0[0-3]$", Text(counting, "mGOLblSilverCountdown"));
			// After the wait the balance has reached 30 and the countdown is back to zero. Another
			// wait keeps it at 30, which shows the refill stops at the cap.
			string top = Do(p, "wait 3.5", "dump");
			Assert.Matches("^00:0[0-9]$", Text(top, "mLblTime"));
			Assert.Equal("30", Text(top, "coinCountLabel"));
			Assert.Equal("00:00", Text(top, "mGOLblSilverCountdown"));
			Assert.Equal("30", Text(Do(p, "wait 3.5", "dump"), "coinCountLabel"));
		}
	}

	[Fact]
	public void TheProgressRefillFillsUpToTheMaximumOnly()
	{
		using (Player p = SignIn(a => { a.Balance1 = 27; a.LastSilverBack = State.Now() + 3600000; })) {
			// The screen's own refill counter is set to one second. Starting from 27, three
			// seconds could add more than 3, but the label stops at 30.
			p.Set("AddSilverTimecounter", "AddSilverTimecounterInterval", 1000L);
			string machine = Enter(p, "toSilverMachine", "item_0") + Do(p, "wait 3", "dump");
			Assert.Equal("30", Text(machine, "coinCountLabel"));
		}
	}

	[Fact]
	public void NewAccountsRefillCountsFromItsMakingOnTheScreenAsOnTheServer()
	{
		// Two silver minus the 1-silver catch leaves 1, on screen and on the server. The countdown
		// then starts from the account's refill period and reads "29:" two seconds later.
		using (Player p = SignIn(a => { a.Balance1 = 2; a.LastSilverBack = State.Now() + 3600000; })) {
			string paid = Enter(p, "toSilverMachine", "item_0") + Pay(p) + Do(p, "wait 2", "dump");
			Assert.Equal("1", Text(paid, "coinCountLabel"));
			Assert.Equal(1, server.Read(() => Account().Balance1));
			Assert.StartsWith("29:", Text(paid, "mGOLblSilverCountdown"));
		}
	}

	// ---- players

	/// <summary>The phone account (made at the first sign-in, past the guides), as the test sets it up (under the lock), signed in on the old UI's hub.</summary>
	Player SignIn(Action<ServerAccount> setup = null)
	{
		lock (server.State) {
			// Finds the test phone's account, or creates it on the first call. A later SignIn in
			// the same test gets the same account back, with its earlier changes.
			ServerAccount a = server.State.FindPhone(Phone) ?? server.State.NewAccount(12, Phone, null);
			a.Phone = Phone;
			a.Password = Api.Md5("secret1");
			// Setting 1 puts the account past the guides, and setup runs after this so a test can
			// set it back to 0.
			a.ExtraStatus = 1;
			if (setup != null) {
				setup(a);
			}
		}
		// The Player starts on ScenesMain and goes through the phone login form. The 2.5-second
		// wait lets the login finish and the hub come up before the Player is returned.
		Player p = new Player(server, "ScenesMain");
		p.Do("send LoginCamera showPhoneLogin");
		p.Do("type mGOIptPhone " + Phone);
		p.Do("type mGOIptPasswd secret1");
		p.Do("send PhoneLogin(Clone) doLoginWithPhone");
		p.Do("wait 2.5");
		return p;
	}

	ServerAccount Account()
	{
		lock (server.State) {
			// The account is looked up under the State lock. Tests read its fields inside
			// server.Read.
			return server.State.FindPhone(Phone);
		}
	}

	/// <summary>From the hub into the machine of a list row: the hub's button, the row's button, the loading scene, the machine ready.</summary>
	static string Enter(Player p, string hubButton, string row)
	{
		// The 1.5-second wait lets the list build before the row is clicked. The 5-second wait
		// covers the loading scene, so the machine is ready when this returns.
		return Do(p, "send " + Hub + " " + hubButton, "wait 1.5", "send " + row + " BtnClicked", "wait 5");
	}

	/// <summary>Start pressed (the catch paid) until the claw can be moved.</summary>
	static string Pay(Player p, string startButton = "yellow_btn_1g-hd")
	{
		// The start button defaults to the 1-silver one; after a claw change, a test passes the
		// new button's name.
		return Do(p, "gui " + startButton, "wait 1");
	}

	// ---- reading the screen

	/// <summary>The IMGUI buttons drawn in the last frame.</summary>
	static string[] Buttons(string dump)
	{
		// The multiline pattern keeps only dump lines that start with imgui button and captures
		// the quoted label. The labels come back in dump order, which the array comparisons rely
		// on.
		return Regex.Matches(dump, "^imgui button \"([^\"]*)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}
}
