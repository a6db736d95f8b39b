// PK: choosing a stake and connecting, the waiting room and getting ready, the match on the PK machine, its result and
// stake; the older UI's PK machine list and matching room; the fight list (asynchronous fights) and finding an opponent.
// The other side of a match is a second program (two players) or a peer that speaks the PK socket's frames itself.
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using Thrift.Protocol;
using ServerAccount = GameServer.Account;
using static Screen;
using Xunit;

/// <summary>
/// Tests PK on both UIs by scripting Players against an in-process Server, while a Peer plays the
/// other side over a raw TCP connection to server.PkPort. Helpers bring players to a starting point
/// (OnMainPage, OnOldHub, OnPk2, Start, OpenFightList). Accounts and fights are seeded straight
/// into server.State under its lock (Other, NewFight). Assertions read the text dump through
/// Screen's helpers and through Block and Input here, and read the server through server.Read.
/// Peer.Receive skips frames until it finds the awaited message type, so tests can wait for one
/// reply and ignore the rest. The constructor sets a 3000 ms match time, which some tests change.
/// </summary>
public class PkTests : IDisposable
{
	/// <summary>
	/// The object names these clones carry in the dump and in sent messages.
	/// </summary>
	const string Dialog = "ChoosePKDialog2(Clone)";
	const string Pk2 = "PK2(Clone)";
	const string OldList = "NewPKList(Clone)";
	const string Find = "FindPkCamera";   // FindPk names its dialog so
	readonly Server server = new Server();

	public PkTests()
	{
		server.Start();
		// In milliseconds: CatchingAToyCountsForBothSides sets 20000 and reads 15 to 19 seconds
		// left once the machine has loaded.
		server.State.Seed.Pk.MatchTime = 3000;
	}

	public void Dispose()
	{
		server.Stop();
	}

	// ---- choose a stake and connect (new UI)

	[Fact]
	public void ChoosingAStakeConnectsAndOpensThePkPanel()
	{
		using (Player p = OnMainPage()) {
			Assert.Contains(Dialog + " [ChoosePKDialog2]", Do(p, "send MainPage(Clone) gotoPK", "wait 0.5", "dump"));
			string shown = Do(p, "send " + Dialog + " ChooseGold", "wait 1.5", "dump");
			// The sign-in log in the dump shows the playCatcher call answered with code 0.
			Assert.Contains("playCatcher:{\"code\":0", shown);
			Assert.Contains(Pk2 + " [PK2]", shown);
			Assert.DoesNotContain(Dialog + " [", shown);
			// The first new account gets id 10001, so its nickname is the prefix followed by
			// 10001.
			Assert.Equal("娃娃迷10001", Text(shown, "mGOLeftNickname"));
			using (Peer peer = new Peer(server)) {
				// A Peer can ask for counts without starting a PK; the one player waiting is
				// counted under gold.
				peer.Send(new RequestOnlineCount());
				var count = peer.Receive<OnlineCountResponse>();
				Assert.Equal(1, count.GoldCount);
				Assert.Equal(0, count.SilverCount);
			}
		}
	}

	[Fact]
	public void ShortBalanceToastsAndStaysOnTheDialog()
	{
		// Balance0 is the diamond balance (a 5-diamond win moves it from 50 to 55 below); 4 and 19
		// are one short of the 5-diamond and 20-gold stakes used by the peers.
		server.State.Seed.NewAccount.Balance0 = 4;
		server.State.Seed.NewAccount.Balance1 = 19;
		using (Player p = OnMainPage()) {
			p.Do("send MainPage(Clone) gotoPK");
			string diamonds = Do(p, "wait 0.5", "send " + Dialog + " ChooseZuanshi", "wait 0.3", "dump");
			Assert.Equal("钻石不够！", Toast(diamonds));
			// The wait lets the first toast close before the second refusal.
			string gold = Do(p, "wait 3", "send " + Dialog + " ChooseGold", "wait 0.3", "dump");
			Assert.Equal("金币不够！", Toast(gold));
			// Neither refusal reaches the playCatcher call.
			Assert.DoesNotContain("playCatcher:", diamonds + gold);
			Assert.Contains(Dialog, gold);
			Assert.DoesNotContain(Pk2, gold);
		}
	}

	// ---- wait and get ready

	[Fact]
	public void TwoPlayersSeeEachOtherAndReadyStartsTheMatch()
	{
		// The second device signs in to its own account, 10002.
		string device2 = SecondDevice();
		using (Player a = OnPk2("ChooseZuanshi"))
		using (Player b = OnPk2("ChooseZuanshi", device2)) {
			string seenByB = Do(b, "wait 0.5", "dump");
			string seenByA = Do(a, "wait 0.5", "dump");
			Assert.Equal("娃娃迷10002", Text(seenByA, "mGORightNickname"));
			Assert.Equal("娃娃迷10001", Text(seenByB, "mGORightNickname"));
			Assert.Equal("0", Text(seenByA, "mGORightWin"));
			Assert.Equal("figure_vip", Sprite(seenByA, "leftFigure"));
			// The ready guide shows until the player presses ready.
			Assert.Contains("PkReadyGuide2(Clone)", seenByA);

			// Ready hides the guide and the button and marks the left side; the other player sees
			// the mark on its right side.
			string readyA = Do(a, "send " + Pk2 + " doReady", "wait 0.5", "dump");
			Assert.DoesNotContain("PkReadyGuide2(Clone)", readyA);
			Assert.Contains("mGOSprtLeftReady", readyA);
			Assert.DoesNotContain("mGOBtnReady", readyA);
			Assert.Contains("mGOSprtRightReady", Do(b, "wait 0.5", "dump"));

			Do(b, "send " + Pk2 + " doReady", "wait 0.5");
			// Once both are ready a loading scene comes up, and after it the PKCatcher machine
			// with both names.
			Assert.Contains("LoadingScene [LoadingScene]", Do(a, "wait 0.5", "dump"));
			string match = Do(a, "wait 5.5", "dump");
			Assert.Contains("Manager [PKCatcher", match);
			Assert.Equal("娃娃迷10001", Text(match, "labelName1"));
			Assert.Equal("娃娃迷10002", Text(match, "labelName2"));
		}
	}

	[Fact]
	public void PkAsksForASocialBindingOutsideTheGuide()
	{
		lock (server.State) {
			// An account with login type 15, past the guide and with no social binding; PK must
			// send its owner to bind one first.
			server.State.NewAccount(15, "device-account-1", null).ExtraStatus = 1;
		}
		using (Player p = OnMainPage()) {
			string unbound = Do(p, "send MainPage(Clone) gotoPK", "wait 0.5", "dump");
			Assert.Equal("请先绑定一个社交账号！", Toast(unbound));
			Assert.Contains("LoginCamera [Setup2", unbound);
			Assert.DoesNotContain(Dialog, unbound);
			// Binding Weibo from the setup page lets the next gotoPK open the stake dialog.
			Assert.Contains("绑定成功！", Toast(Do(p, "wait 3", "send LoginCamera toBindWeibo", "wait 1", "dump")));
			Assert.Contains(Dialog + " [ChoosePKDialog2]", Do(p, "wait 3", "send LoginCamera goBack", "wait 0.5", "send MainPage(Clone) gotoPK", "wait 0.5", "dump"));
		}
	}

	[Fact]
	public void PairingWaitsForTheSameStakeAndLeavingTellsTheOther()
	{
		using (Player p = OnPk2("ChooseGold"))
		using (Peer other = new Peer(server))
		using (Peer same = new Peer(server)) {
			// A silver stake of 5 does not pair with the player's gold stake: its room has no
			// second player, and the panel keeps searching.
			other.Begin(98, "钻石对手", 5, PKCatcherType.Silver);
			Assert.Null(other.Receive<BeginPKResponse>().PlayRoom.Player2);
			string waiting = Do(p, "wait 0.5", "dump");
			Assert.Contains("mPanelSearch", waiting);
			Assert.DoesNotContain("mGORightNickname", waiting);

			// The same stake, 20 gold, pairs at once: the peer is told the player's name and the
			// panel shows the peer.
			same.Begin(99, "对手", 20, PKCatcherType.Gold);
			Assert.Equal("娃娃迷10001", same.Receive<MatchingSuccess>().Player.Nickname);
			string matched = Do(p, "wait 0.5", "dump");
			Assert.Equal("对手", Text(matched, "mGORightNickname"));
			Assert.DoesNotContain("mPanelSearch", matched);

			// When the peer leaves, the panel goes back to searching.
			same.Send(new ExitPK());
			string left = Do(p, "wait 0.5", "dump");
			Assert.Contains("mPanelSearch", left);
			Assert.DoesNotContain("mGORightNickname", left);

			// back on the PK panel closes the socket: the other one is told
			same.Begin(99, "对手", 20, PKCatcherType.Gold);
			same.Receive<MatchingSuccess>();
			// Going back from the panel closes the player's socket; the peer is left alone in its
			// room and is told so.
			Do(p, "send " + Pk2 + " goBack", "wait 0.5");
			var exit = same.Receive<PlayerExit>();
			Assert.Equal("对手", exit.Room.Player1.Nickname);
			Assert.Null(exit.Room.Player2);
		}
	}

	// ---- play the match

	[Fact]
	public void CatchingAToyCountsForBothSides()
	{
		server.State.Seed.Pk.MatchTime = 20000;
		using (Player p = OnPk2("ChooseGold"))
		using (Peer peer = new Peer(server)) {
			// Start pairs, readies both sides and returns the dump of the loaded machine.
			string match = Start(p, peer, 20, PKCatcherType.Gold);
			Assert.Equal("娃娃迷10001", Text(match, "labelName1"));
			Assert.Equal("对手", Text(match, "labelName2"));
			Assert.Contains("icon2 [", match);
			int left = int.Parse(Text(match, "labelTime"));
			Assert.InRange(left, 15, 19);

			// A toy colliding with the chute counts as a catch; the player is Player1 on the
			// peer's side.
			string caught = Do(p, "collide " + Toys(match)[0] + " Chute", "wait 0.5", "dump");
			Assert.Equal("1", Text(caught, "lblScore1"));
			Assert.Equal(1, peer.Receive<CatchToyResponse>().Room.Player1.Score);
			// Two catches by the peer, each with its own UpdateTime, make the right score 2.
			peer.Send(new RequestCatchToy { ToyLvl = 1, UpdateTime = 1 });
			peer.Send(new RequestCatchToy { ToyLvl = 1, UpdateTime = 2 });
			string scored = Do(p, "wait 0.5", "dump");
			Assert.Equal("1", Text(scored, "lblScore1"));
			Assert.Equal("2", Text(scored, "lblScore2"));
		}
	}

	// ---- the result

	[Fact]
	public void TimeUpShowsTheWinMovesTheDiamondStakeAndCloseGoesBackToPk2()
	{
		server.State.Seed.Pk.MatchTime = 5000;
		using (Player p = OnPk2("ChooseZuanshi"))
		using (Peer peer = new Peer(server)) {
			// One catch by the player and none by the peer within 5 s gives a win.
			string match = Start(p, peer, 5, PKCatcherType.Silver);
			Do(p, "collide " + Toys(match)[0] + " Chute");
			string result = Do(p, "wait 4.5", "dump");
			Assert.Equal("你赢得对方5钻石", Text(result, "mGOLblWinContent"));
			Assert.Equal("pk-win", Sprite(result, "mGOSprtWinOrLose"));
			Assert.Equal("pk-gemstone", Sprite(result, "mGOSprtIcon"));
			var end = peer.Receive<EndPKResponse>();
			Assert.Equal(PlayRoomStatus.End, end.Room.Status);
			Assert.Equal(1, end.Room.Player1.Score);
			// 50 plus the 5-diamond stake makes 55, and the win is counted.
			Assert.Equal(55, server.Read(() => Me().Balance0));
			Assert.Equal(1, server.Read(() => Me().PkWin));

			// Closing the result leads back to the panel, which starts searching again on the same
			// socket, so the peer can pair once more.
			string back = Do(p, "send Manager Close", "wait 6", "dump");
			Assert.Contains(Pk2 + " [PK2]", back);
			Assert.Contains("mPanelSearch", back);
			// the panel begins again on the open socket
			peer.Begin(99, "对手", 5, PKCatcherType.Silver);
			Assert.Equal("娃娃迷10001", peer.Receive<MatchingSuccess>().Player.Nickname);
		}
	}

	[Fact]
	public void LossTakesTheStakeAndEqualScoresDraw()
	{
		server.State.Seed.Pk.MatchTime = 3000;
		using (Player p = OnPk2("ChooseZuanshi"))
		using (Peer peer = new Peer(server)) {
			Start(p, peer, 5, PKCatcherType.Silver);
			// A catch by the peer only gives a loss: 50 minus 5 leaves 45.
			peer.Send(new RequestCatchToy { ToyLvl = 1, UpdateTime = 1 });
			string lost = Do(p, "wait 3.5", "dump");
			Assert.Equal("你输给对方5钻石", Text(lost, "mGOLblWinContent"));
			Assert.Equal("pk-lost", Sprite(lost, "mGOSprtWinOrLose"));
			Assert.Equal(45, server.Read(() => Me().Balance0));
			Assert.Equal(1, server.Read(() => Me().PkLose));

			Do(p, "send Manager Close", "wait 6");
			// No catch on either side gives a draw, and the balance stays at 45.
			string draw = Start(p, peer, 5, PKCatcherType.Silver, "wait 4");
			Assert.Equal("没分出胜负，再来一局吧！", Text(draw, "mGOLblWinContent"));
			Assert.Equal("pk-draw", Sprite(draw, "mGOSprtWinOrLose"));
			Assert.Equal(45, server.Read(() => Me().Balance0));
		}
	}

	// ---- the older UI: the PK machine list and the matching room

	[Fact]
	public void OldUiListShowsThePkMachinesAndTheMatchingRoomStartsTheMatch()
	{
		using (Peer peer = new Peer(server)) {
			// The peer waits at a gold stake of 10 before the player opens the list.
			peer.Begin(99, "对手", 10, PKCatcherType.Gold);
			peer.Receive<BeginPKResponse>();
			using (Player p = OnOldHub()) {
				string list = Do(p, "send MainChoose(Clone) toPK", "wait 1.5", "dump");
				Assert.Equal("10", Text(list, "money"));
				Assert.Equal("gold", Sprite(list, "bg"));
				Assert.Equal("50", Text(list, "goldLabel"));
				Assert.Equal("0", Text(list, "winLabel"));
				// the online counts came with the list (the socket's RequestOnlineCount): the next items show them
				string next = Do(p, "send " + OldList + " showNextRight", "wait 1", "dump");
				Assert.Equal("50", Text(next, "money"));
				Assert.Equal("1人在线", Text(next, "online"));
				string last = Do(p, "send " + OldList + " showNextLeft", "wait 1", "send " + OldList + " showNextLeft", "wait 1", "dump");
				Assert.Equal("5", Text(last, "money"));
				Assert.Equal("0人在线", Text(last, "online"));
				Assert.Null(Sprite(last, "bg"));
				Assert.Equal("10", Text(Do(p, "send " + OldList + " showNextRight", "wait 1", "dump"), "money"));

				// Playing the 10 item pairs with the waiting peer; the left name shows the
				// player's login name.
				string room = Do(p, "send " + OldList + " playClick", "wait 1.5", "dump");
				Assert.Contains("NewPkMatch(Clone) [NewPkMatch", room);
				Assert.Equal("对手", Text(room, "rightLabelName"));
				Assert.Equal("860000000000001", Text(room, "leftLabelName"));

				peer.Receive<MatchingSuccess>();
				// The peer's ready shows on the right, and the player's own ready button is still
				// there until pressed.
				peer.Send(new RequestReady());
				string ready = Do(p, "wait 0.5", "dump");
				Assert.Contains("rightReady", ready);
				Assert.Contains("readyBtn", ready);
				Assert.Contains("LoadingScene [", Do(p, "send NewPkMatch(Clone) playReady", "wait 0.5", "dump"));
				Assert.Contains("Manager [PKCatcher", Do(p, "wait 4", "dump"));
			}
		}
	}

	[Fact]
	public void OldUiRefusesAShortBalanceAndHomeLeavesTheRoom()
	{
		// 30 is below the 50 item's stake and above the 10 item's.
		server.State.Seed.NewAccount.Balance0 = 30;
		using (Player p = OnOldHub())
		using (Peer peer = new Peer(server)) {
			Do(p, "send MainChoose(Clone) toPK", "wait 1.5", "send " + OldList + " showNextRight", "wait 1");
			string refused = Do(p, "send " + OldList + " playClick", "wait 0.5", "dump");
			Assert.Equal("钱币不够了!!", Toast(refused));
			Assert.DoesNotContain("NewPkMatch(Clone) [", refused);

			// Back on the 10 item the player enters the room, the peer pairs, and Home leaves the
			// room, which the peer is told.
			Do(p, "send " + OldList + " showNextLeft", "wait 1", "send " + OldList + " playClick", "wait 1.5");
			peer.Begin(99, "对手", 10, PKCatcherType.Gold);
			peer.Receive<MatchingSuccess>();
			Do(p, "send ScenesMain onBtnHomeClick", "wait 1");
			var exit = peer.Receive<PlayerExit>();
			Assert.Equal("对手", exit.Room.Player1.Nickname);
			Assert.Null(exit.Room.Player2);
		}
	}

	// ---- the fight list (old UI: the PK machine list's bottom button)

	[Fact]
	public void FightListTellsEachFightByRoundAndMyTurnPlaysTheRound()
	{
		// Keeps only the first seeded Weibo friend, who appears as the invite entry.
		server.State.Seed.WeiboFriends.RemoveRange(1, server.State.Seed.WeiboFriends.Count - 1);
		using (Player p = OnOldHub()) {
			Fight mine = null, waiting = null;
			lock (server.State) {
				long me = OldMe().Id;
				mine = NewFight(Other("小刚", 0).Id, me, 0);
				waiting = NewFight(me, Other("小李", 0).Id, 0);
				// PK unlocked and with no fight, so the list offers a challenge.
				Other("小明", 1);
			}
			string list = OpenFightList(p);
			Assert.DoesNotContain("[exception]", list);
			Assert.Equal("btn_find_pk_1", Sprite(list, "mGOBtnMyToy"));   // the page's top bar set up
			// Items are named item_<kind>_<id>; kind 0 is my turn, 3 can be pushed, 4 waits, 2 a
			// Weibo player or friend.
			Assert.Equal("[fd0003]小刚[-] 向你发起PK请求\n轮到你夹", Text(Block(list, "item_0_" + mine.Id), "mGOTxt"));
			Assert.Equal("jia", Sprite(Block(list, "item_0_" + mine.Id), "mGOBtnLabel"));
			string wait = Block(list, "item_4_" + waiting.Id);
			Assert.Equal("你向[fd0003]小李[-]发起PK请求\n现在等他夹你", Text(wait, "mGOTxt"));
			// The fight was made just now, so its time label shows the newest wording.
			Assert.Equal("刚刚", Text(wait, "mGOLblTime"));
			Assert.DoesNotContain("mGOBtn", wait);
			Assert.Contains("向[fd0003]小明[-]发出PK邀请", list);
			Assert.Contains("邀请[fd0003]小萌[-]", list);

			// Playing my turn loads the PKCatcher machine and draws its buttons.
			string round = Do(p, "send item_0_" + mine.Id + " processClick", "wait 6", "dump");
			Assert.Contains("Manager [PKCatcher", round);
			Assert.DoesNotContain("[exception]", round);   // the controls drawn once started
			Assert.NotEmpty(Toys(round));
			Assert.Contains("imgui button \"drop-hd\"", round);
		}
	}

	[Fact]
	public void FightListPushesDeletesByDragAndChallengesAWeiboPlayer()
	{
		server.State.Seed.WeiboFriends.Clear();
		using (Player p = OnOldHub()) {
			Fight slow = null, stale = null;
			ServerAccount xiaoming = null;
			lock (server.State) {
				long me = OldMe().Id;
				// Pushed 30 minutes ago, so it can be pushed; the next fight was already pushed 5
				// times by me and offers no push button.
				slow = NewFight(me, Other("小李", 0).Id, 30 * 60 * 1000);
				stale = NewFight(me, Other("小王", 0).Id, 0);
				stale.Push = 5;
				stale.Pusher = true;
				xiaoming = Other("小明", 1);
			}
			string list = OpenFightList(p);
			string item = "item_3_" + slow.Id;
			Assert.Equal("cui", Sprite(Block(list, item), "mGOBtnLabel"));
			// The push is counted at once and its button goes away.
			string pushed = Do(p, "send " + item + " processClick", "wait 0.5", "dump");
			Assert.Equal(1, server.Read(() => slow.Push));
			Assert.DoesNotContain("mGOBtn", Block(pushed, item));

			item = "item_4_" + stale.Id;
			Assert.DoesNotContain("mGODelBtn", Block(list, item));
			// A drag of 25 to the right brings up the delete button; removing the fight marks it
			// removed for me and drops the item, so Block returns "".
			string drag = Do(p, "send " + item + " OnDrag 25,0", "wait 0.2", "dump");
			Assert.Equal("shan", Sprite(Block(drag, item), "mGODelBtnLabel"));
			string removed = Do(p, "send " + item + " removeFight", "wait 0.5", "dump");
			Assert.Equal("", Block(removed, item));
			Assert.True(server.Read(() => stale.RemovedBy.Contains(OldMe().Id)));

			Assert.Equal("pk", Sprite(Block(list, "item_2_9"), "mGOBtnLabel"));
			// Challenging the unlocked Weibo player makes a fight with me as the challenger and
			// turns the item into a waiting one.
			string challenged = Do(p, "send item_2_9 processClick", "wait 0.5", "dump");
			Fight made = server.Read(() => server.State.Fights.Single(f => f.PeerId == xiaoming.Id));
			Assert.Equal("你向[fd0003]小明[-]发起PK请求\n现在等他夹你", Text(Block(challenged, "item_2_9"), "mGOTxt"));
			Assert.Equal(OldMe().Id, made.UserId);
		}
	}

	[Fact]
	public void FightListInvitesAWeiboFriendAndALockedPlayerCannotBeChallenged()
	{
		server.State.Seed.WeiboFriends.RemoveRange(1, server.State.Seed.WeiboFriends.Count - 1);
		using (Player p = OnOldHub()) {
			string list = OpenFightList(p);
			Assert.Equal("yq", Sprite(Block(list, "item_2_9"), "mGOBtnLabel"));
			string invited = Do(p, "send item_2_9 processClick", "wait 0.5", "dump");
			// Inviting the friend removes the item and posts a Weibo message that mentions the
			// friend.
			Assert.Equal("", Block(invited, "item_2_9"));
			Assert.Contains(server.Read(() => server.State.WeiboPosts), w => w.Contains("@小萌"));

			lock (server.State) {
				// PK locked (status 0), so a challenge must be refused.
				Other("小红", 0);
			}
			// 4.5 s lets the guide's toast close before the list is built again.
			Assert.Contains("向[fd0003]小红[-]发出PK邀请", Do(p, "send PKList invalidateItems", "wait 4.5", "dump"));   // the guide's toast gone
			string locked = Do(p, "send item_2_9 processClick", "wait 0.5", "dump");
			Assert.Equal("对方PK功能未解锁，无法接受PK", Toast(locked));
			// The refusal creates no fight.
			Assert.Empty(server.Read(() => server.State.Fights));
		}
	}

	[Fact]
	public void ChallengedPlayersRoundEndsWithTheCatchShownAndPassesTheTurn()
	{
		server.State.Seed.WeiboFriends.Clear();
		using (Player a = OnOldHub())
		using (Player b = OnOldHub(device: SecondDevice())) {
			lock (server.State) {
				// Unlocks PK for the second device's Weibo account so the first player can
				// challenge it.
				server.State.FindLogin(10, "860000000000002").PkStatus = 1;
			}
			OpenFightList(a);
			// The first player challenges; the second player sees the fight as its turn.
			Do(a, "send item_2_9 processClick", "wait 0.5");
			Fight fight = server.Read(() => server.State.Fights.Single());
			string item = "item_0_" + fight.Id;
			OpenFightList(b);
			string round = Do(b, "send " + item + " processClick", "wait 6", "dump");
			// The second player's catch ends its round at once: the toys show, the buttons go, and
			// the server stores the score.
			string caught = Do(b, "collide " + Toys(round)[0] + " Chute", "wait 0.5", "dump");
			Assert.Contains("toyParent [", caught);
			Assert.DoesNotContain("imgui button", caught);
			Assert.Equal(new[] { 1, Fight.END, 1 }, server.Read(() => new[] { fight.Round, fight.Status, fight.PeerScore }));
			string result = Do(b, "send resultPanel Close", "wait 0.5", "dump");
			Assert.Equal("1", Text(Block(result, "pkResultPanel"), "myScore"));
			Assert.Equal("0", Text(result, "peerScore"));
			// After the list is built again, the turn has passed to the challenger.
			string turn = Block(Do(a, "send PKList invalidateItems", "wait 1", "dump"), item);
			Assert.EndsWith("轮到你夹", Text(turn, "mGOTxt"));
			Assert.Equal("jia", Sprite(turn, "mGOBtnLabel"));
		}
	}

	// ---- find an opponent (the fight list's bottom button)

	[Fact]
	public void FindPkSearchesByNameAndChallengesTheFoundPlayer()
	{
		using (Player p = OnOldHub()) {
			ServerAccount xiaoming;
			lock (server.State) {
				xiaoming = Other("小明", 1);
			}
			OpenFightList(p);
			// Four seconds let the guide's toast close; the fight list's button then opens the
			// find dialog's name search.
			string dialog = Do(p, "wait 4", "send ScenesMain onBtnMyToyClick", "wait 0.5", "send " + Find + " showSearchByNamePanel", "wait 0.2", "dump");
			Assert.Contains(Find + " [FindPk", dialog);
			Assert.Contains("mGOIptSearchName", dialog);

			// An unknown name gives a toast and clears the input.
			string none = Do(p, "type mGOIptSearchName 没有这个人", "send " + Find + " searchByName", "wait 0.5", "dump");
			Assert.Equal("没找到这个人，重新输入一次吧", Toast(none));
			Assert.Equal("", Input(none, "mGOIptSearchName"));

			string found = Do(p, "type mGOIptSearchName 小明", "send " + Find + " searchByName", "wait 0.5", "dump");
			// Found players are listed as 0_ followed by their login name.
			string item = "0_weibo_小明";
			Assert.Equal("小明(weibo_小明)", Text(Block(found, item), "mGOLblName"));
			Assert.Equal("lbl_pk_1", Sprite(Block(found, item), "mGOSprtZi"));

			// Challenging marks the item and creates a fight against that player.
			string challenged = Do(p, "send " + item + " btnClick", "wait 0.5", "dump");
			Assert.Contains("mGOSprtMark", Block(challenged, item));
			Assert.DoesNotContain("mGOSprtZi", Block(challenged, item));
			Assert.Equal(xiaoming.Id, server.Read(() => server.State.Fights.Single().PeerId));
			string list = Do(p, "send " + Find + " close", "wait 1", "dump");
			Assert.Contains("你向[fd0003]小明[-]发起PK请求", list);
		}
	}

	[Fact]
	public void FindPkBindsWeiboInvitesAFriendAndTextsAContact()
	{
		// QQ sign-in leaves Weibo unbound, so the first Weibo search binds it instead of listing
		// friends.
		using (Player p = OnOldHub("qqLogin")) {
			OpenFightList(p);
			Do(p, "wait 4", "send ScenesMain onBtnMyToyClick", "wait 0.5");
			string bound = Do(p, "send " + Find + " searchByWeibo", "wait 1", "dump");
			Assert.Equal("绑定成功", Toast(bound));
			// The Weibo binding (type 10) is added to the QQ account, not made as a new account.
			Assert.True(server.Read(() => server.State.FindLogin(11, "860000000000001").Bindings.Exists(b => b.Type == 10)));

			// The second Weibo search lists the friends; the invite item is named 1_ followed by
			// the nickname.
			string friends = Do(p, "wait 3", "send " + Find + " searchByWeibo", "wait 0.5", "dump");
			string item = "1_小萌";
			Assert.Equal("小萌    weibo_xiaomeng", Text(Block(friends, item), "mGOLblName"));
			Assert.Equal("lbl_yq_1", Sprite(Block(friends, item), "mGOSprtZi"));
			string invited = Do(p, "send " + item + " btnClick", "wait 0.5", "dump");
			Assert.Equal("邀请成功", Toast(invited));
			Assert.Contains("mGOSprtMark", Block(invited, item));
			Assert.Contains(server.Read(() => server.State.WeiboPosts), w => w.Contains("@小萌"));

			// Contacts replace the friends in the list; texting one writes the message line to the
			// dump's log.
			string contacts = Do(p, "send " + Find + " searchByContact", "wait 0.5", "dump");
			Assert.Equal("", Block(contacts, item));
			Assert.Equal("妈妈    13900000001", Text(Block(contacts, "1_妈妈"), "mGOLblName"));
			Assert.Equal("老王    13900000002", Text(Block(contacts, "1_老王"), "mGOLblName"));
			string texted = Do(p, "wait 3", "send 1_妈妈 btnClick", "wait 0.3", "dump");
			Assert.Contains("[sms] to 13900000001: Test Sms", texted);
			Assert.Equal("Success", Toast(texted));
		}
	}

	// ---- the players

	/// <summary>A new player on the new UI's main page (the start page's sign-in through the UC stand-in).</summary>
	Player OnMainPage(string device = null)
	{
		Player p = new Player(server, device: device);
		// The start page signs in, then enters the main page.
		Do(p, "send StartPage onBtnStart", "wait 3", "send StartPage enterMainPage", "wait 1");
		return p;
	}

	/// <summary>A new player on the older UI's hub, signed in through Weibo (or QQ).</summary>
	Player OnOldHub(string login = "sinaLogin", string device = null)
	{
		Player p = new Player(server, "ScenesMain", device: device);
		// 2.5 s cover the web binding page and the hub's loading.
		Do(p, "send LoginCamera " + login, "wait 2.5");
		return p;
	}

	/// <summary>A new player on the PK panel, waiting with the stake of the dialog's button.</summary>
	Player OnPk2(string stake, string device = null)
	{
		Player p = OnMainPage(device);
		// gotoPK opens the stake dialog, and the named button picks the stake.
		Do(p, "send MainPage(Clone) gotoPK", "wait 0.5", "send " + Dialog + " " + stake, "wait 1");
		return p;
	}

	/// <summary>The peer begins with the stake the player waits with and both get ready; the player's machine once loaded.</summary>
	static string Start(Player p, Peer peer, long money, PKCatcherType type, string then = "wait 1")
	{
		// The peer's money and type must match the player's stake, or the two never pair.
		peer.Begin(99, "对手", money, type);
		peer.Receive<MatchingSuccess>();
		peer.Send(new RequestReady());
		// The player readies after the peer, and the peer waits for StartPK before the player's
		// machine is given 6.5 s to load.
		Do(p, "wait 0.3", "send " + Pk2 + " doReady");
		peer.Receive<StartPK>();
		return Do(p, "wait 6.5", then, "dump");
	}

	/// <summary>The old UI's fight list: the PK machine list, its bottom button.</summary>
	static string OpenFightList(Player p)
	{
		// The PK machine list opens first; its bottom button then opens the fight list.
		return Do(p, "send MainChoose(Clone) toPK", "wait 1.5", "send ScenesMain onBtnMyToyClick", "wait 1.5", "dump");
	}

	/// <summary>The old UI's player (signed in with Weibo).</summary>
	ServerAccount OldMe()
	{
		// The old UI's player signs in with Weibo and the default device id; callers hold the lock
		// or use server.Read.
		return server.State.FindLogin(10, "860000000000001");
	}

	/// <summary>Another player signed in with Weibo (under the lock); pkStatus 1: PK unlocked.</summary>
	ServerAccount Other(string nickname, int pkStatus)
	{
		// The login name is "weibo_" plus the nickname, and a matching type 10 binding is added.
		ServerAccount a = server.State.NewAccount(10, "weibo_" + nickname, nickname);
		a.Bindings.Add(new ServerAccount.BindingInfo { Type = 10, Name = "weibo_" + nickname });
		a.PkStatus = pkStatus;
		return a;
	}

	/// <summary>A fight of userId against peerId in round 1 (the peer's round), under the lock.</summary>
	Fight NewFight(long userId, long peerId, long pushedAgo)
	{
		long now = State.Now();
		// Ids come from NextFight; LastPushDate lies pushedAgo milliseconds back, so 30 * 60 *
		// 1000 places the last push 30 minutes ago.
		Fight f = new Fight { Id = server.State.NextFight++, UserId = userId, PeerId = peerId, CreateDate = now, UpdateDate = now, LastPushDate = now - pushedAgo };
		server.State.Fights.Add(f);
		return f;
	}

	ServerAccount Me()
	{
		// The first new account's id, so the single player in the new UI's tests.
		return server.State.Accounts[10001];
	}

	/// <summary>The device settings of a second device: its own ids and sign-in account.</summary>
	static string SecondDevice()
	{
		// Device settings given as key and value pairs: its own sign-in account and device id.
		return Player.Device("account", "device-account-2", "imei", "860000000000002");
	}

	/// <summary>The other side of a match speaking the PK socket's frames (Client.cs: length+4 and type out, length and type in).</summary>
	sealed class Peer : IDisposable
	{
		readonly TcpClient tcp;
		readonly NetworkStream stream;
		readonly string figure;

		public Peer(Server server)
		{
			tcp = new TcpClient("127.0.0.1", server.PkPort);
			stream = tcp.GetStream();
			// A missing message fails the read after 15 s instead of blocking the test.
			stream.ReadTimeout = 15000;
			figure = server.BaseUrl + "img/figure/default.png";
		}

		public void Send(TBase msg)
		{
			// Writes the message with Thrift's binary protocol into a buffer; getPosition gives
			// the written length.
			var t = new CSharpBufTransport(new byte[128]);
			msg.Write(new TBinaryProtocol(t));
			int len = t.getPosition();
			// The frame is an int length of payload plus 4, an int type, then the payload, in the
			// machine's byte order; a 20-byte payload makes a 28-byte frame whose length field
			// holds 24.
			byte[] frame = new byte[8 + len];
			BitConverter.GetBytes(len + 4).CopyTo(frame, 0);
			// The type number is the MSGTYPE member named like the message class; Enum.Parse
			// throws if there is none.
			BitConverter.GetBytes((int)Enum.Parse(typeof(MSGTYPE), msg.GetType().Name)).CopyTo(frame, 4);
			Buffer.BlockCopy(t.getData(), 0, frame, 8, len);
			stream.Write(frame, 0, frame.Length);
		}

		/// <summary>Begins with a stake as RequestBeginPK does (the game's Player type, named by reflection: the tests have their own Player).</summary>
		public void Begin(long id, string nickname, long money, PKCatcherType type)
		{
			var req = new RequestBeginPK();
			// dynamic and reflection reach the game's Player type, which this file's Player name
			// hides.
			dynamic player = Activator.CreateInstance(typeof(RequestBeginPK).GetProperty("Player").PropertyType);
			player.Id = id;
			player.Nickname = nickname;
			player.Figure = figure;
			player.Money = money;
			player.Type = type;
			req.Player = player;
			Send(req);
		}

		/// <summary>The next message of that type (others before it are skipped).</summary>
		public T Receive<T>() where T : TBase, new()
		{
			byte[] head = new byte[8];
			while (true) {
				// Incoming headers carry the payload length alone, unlike outgoing ones;
				// ReadExactly throws if the stream ends first.
				stream.ReadExactly(head, 0, 8);
				byte[] payload = new byte[BitConverter.ToInt32(head, 0)];
				stream.ReadExactly(payload, 0, payload.Length);
				// Frames of other types are read and dropped, so earlier messages are lost to
				// later Receive calls.
				if (((MSGTYPE)BitConverter.ToInt32(head, 4)).ToString() == typeof(T).Name) {
					T msg = new T();
					msg.Read(new TBinaryProtocol(new CSharpBufTransport(payload)));
					return msg;
				}
			}
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}

	// ---- reading the screen

	/// <summary>An object's lines of the dump, with its children.</summary>
	static string Block(string dump, string name)
	{
		// Finds the first line naming the object at any indent, followed by " [" or the line end,
		// and adds the lines indented deeper than it. It returns "" when the object is absent,
		// which tests use to check removal.
		string[] lines = dump.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			Match m = Regex.Match(lines[i], "^( *)" + Regex.Escape(name) + "( \\[|$)");
			if (!m.Success) {
				continue;
			}
			StringBuilder sb = new StringBuilder(lines[i]).Append('\n');
			bool quoted = false;   // inside a label's text of several lines
			// Collection stops at the first line no deeper than the match; with the match at 4
			// spaces, a line at 6 is kept and one at 4 ends the block.
			for (int k = i + 1; k < lines.Length && (quoted || lines[k].Length - lines[k].TrimStart().Length > m.Groups[1].Length); k++) {
				sb.Append(lines[k]).Append('\n');
				// An odd number of quotes opens or closes a label's text, so its continuation
				// lines are kept whatever their indent.
				quoted ^= lines[k].Count(c => c == '"') % 2 == 1;
			}
			return sb.ToString();
		}
		return "";
	}

	static string Input(string dump, string name)
	{
		// Multiline lets ^ match each line start; it captures the first input="..." on the
		// object's own line, or gives null if none.
		Match m = Regex.Match(dump, "^ *" + Regex.Escape(name) + @" \[[^\]]*\][^\n]* input=""([^""]*)""", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}
}
