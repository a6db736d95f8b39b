// Part of the game-server stand-in: play/* of the asynchronous fights (俘虏信) — the fight list, starting, rounds, pushing, removing.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		const int FIGHT_INIT = -4, FIGHT_INVITE = -3;

		/// <summary>
		/// GetUserFightsResult: the player's fights (not the ones the player removed), newest first, then the Weibo friends to
		/// challenge (round -4) or to invite (round -3, until invited); fightLimit.
		/// </summary>
		[Route("play/getUserFights")]
		object GetUserFights(Request r)
		{
			Account me = r.User;
			List<JObject> list = MyFights(r).AsEnumerable().Reverse().Select(f => f.Json(r.State)).ToList();
			if (me.Bindings.Any(b => b.Type == TYPE_WEIBO)) {
				foreach (Dictionary<string, object> f in WeiboFriends(r)) {
					long id = (long)f["id"];
					if (MyFights(r).Any(x => x.Has(id)) || r.State.Invited.Contains(me.Id + ":" + f["nickname"])) {
						continue;
					}
					int round = id > 0 ? FIGHT_INIT : FIGHT_INVITE;
					list.Add(JObject.FromObject(new { id = 0, userId = me.Id, userNickname = me.Nickname, userFigureUrl = me.FigureUrl, peerId = id,
						peerNickname = f["nickname"], peerFigureUrl = f.ContainsKey("iconUrl") ? f["iconUrl"] : null, round = round, status = round,
						updateDate = State.Now() }));
				}
			}
			return new { code = 0, msg = "ok", data = list, fightLimit = r.State.Seed.Pk.FightLimit };
		}

		/// <summary>A fight with peerId: round 1, the peer catches first. Code 4000 when the peer has not unlocked PK.</summary>
		[Route("play/initFight")]
		object InitFight(Request r)
		{
			Account peer;
			if (!r.State.Accounts.TryGetValue(r.Long("peerId"), out peer) || peer == r.User) {
				return Fail(-6, "参数错误");
			}
			if ((peer.PkStatus & 1) == 0) {
				return Fail(4000, "对方PK功能未解锁，无法接受PK");
			}
			if (MyFights(r).Count() >= r.State.Seed.Pk.FightLimit) {
				return Fail(4001, "PK的数量已经到上限了");
			}
			long now = State.Now();
			var f = new Fight { Id = r.State.NextFight++, UserId = r.User.Id, PeerId = peer.Id, CreateDate = now, UpdateDate = now, LastPushDate = now };
			r.State.Fights.Add(f);
			return Ok(f.Json(r.State));
		}

		[Route("play/getFight")]
		object GetFight(Request r)
		{
			Fight f = FindFight(r);
			return f == null ? Fail(-6, "参数错误") : Ok(f.Json(r.State));
		}

		/// <summary>The player on turn begins a round: after the other's round ended, the next round.</summary>
		[Route("play/beginFightRound")]
		object BeginFightRound(Request r)
		{
			Fight f = FindFight(r);
			if (f == null || !f.IsTurn(r.User.Id)) {
				return Fail(1, "还没有轮到你哦");
			}
			if (f.Status == Fight.END) {
				f.Round++;
				f.Status = Fight.BEGIN;
				f.UpdateDate = State.Now();
			}
			return Ok(f.Json(r.State));
		}

		/// <summary>The round's player ends it; toyId: the toy caught (a point, as PKVsResult counts it; the toy changes hands when the other has it), empty: none.</summary>
		[Route("play/endFightRound")]
		object EndFightRound(Request r)
		{
			Fight f = FindFight(r);
			if (f == null || f.Status != Fight.BEGIN || !f.IsTurn(r.User.Id)) {
				return Fail(1, "还没有轮到你哦");
			}
			Account other = r.State.Accounts[r.User.Id == f.UserId ? f.PeerId : f.UserId];
			int toy = r.Int("toyId");
			if (other.ToyCount(toy) > 0) {
				other.TakeToy(toy, 1, r.State);
				r.User.AddToy(toy, 1);
			}
			if (toy > 0) {
				if (r.User.Id == f.UserId) {
					f.UserScore++;
				} else {
					f.PeerScore++;
				}
			}
			f.Status = Fight.END;
			f.UpdateDate = f.LastPushDate = State.Now();
			f.Push = 0;
			return Ok(f.Json(r.State));
		}

		/// <summary>Hurries the player on turn, once a pushMinInterval.</summary>
		[Route("play/pushFight")]
		object PushFight(Request r)
		{
			Fight f = FindFight(r);
			if (f == null || f.Status == Fight.DELETED || f.IsTurn(r.User.Id)) {
				return Fail(1, "现在不能催哦");
			}
			long now = State.Now();
			if (now - f.LastPushDate < r.State.Seed.Pk.PushMinInterval) {
				return Fail(1, "刚刚催过了，过一会儿再催吧");
			}
			f.Push++;
			f.LastPushDate = now;
			f.Pusher = r.User.Id == f.UserId;
			return Ok();
		}

		/// <summary>The player drops the fight; the other one sees it deleted (status -2).</summary>
		[Route("play/removeFight")]
		object RemoveFight(Request r)
		{
			Fight f = FindFight(r);
			if (f == null) {
				return Fail(-6, "参数错误");
			}
			f.RemovedBy.Add(r.User.Id);
			f.Status = Fight.DELETED;
			f.UpdateDate = State.Now();
			return Ok();
		}

		static IEnumerable<Fight> MyFights(Request r)
		{
			return r.State.Fights.Where(f => f.Has(r.User.Id) && !f.RemovedBy.Contains(r.User.Id));
		}

		static Fight FindFight(Request r)
		{
			return MyFights(r).FirstOrDefault(f => f.Id == r.Long("fightId"));
		}
	}
}
