// Part of the game-server stand-in: social/* and usersearch/* — finding players to PK: by nickname, among Weibo friends; inviting by Weibo.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		/// <summary>WarppedFindUser of the players whose nickname holds keywords (status -4: can be challenged, as a fight's round -4).</summary>
		[Route("usersearch/search")]
		object Search(Request r)
		{
			string keywords = r.Str("keywords") ?? "";
			return Ok(r.State.Accounts.Values.Where(a => a != r.User && a.Nickname != null && a.Nickname.Contains(keywords))
				.Skip(r.Int("start")).Take(r.Int("count", 10)).Select(a => FoundPlayer(a, a.LoginType, a.Id.ToString())).ToList());
		}

		/// <summary>The player's Weibo friends, 20 a page (index): players (status -4) and people to invite (status -3).</summary>
		[Route("social/getFriendsSina")]
		object GetFriendsSina(Request r)
		{
			if (!r.User.Bindings.Any(b => b.Type == TYPE_WEIBO)) {
				return Fail(1, "请先绑定微博");
			}
			return Ok(WeiboFriends(r).Skip(r.Int("index") * 20).Take(20).ToList());
		}

		/// <summary>Invites a Weibo friend (friend: the name) by a Weibo post.</summary>
		[Route("social/inviteFriend")]
		object InviteFriend(Request r)
		{
			if (!r.User.Bindings.Any(b => b.Type == TYPE_WEIBO)) {
				return Fail(1, "请先绑定微博");
			}
			r.State.WeiboPosts.Add(r.User.Nickname + ": @" + r.Str("friend") + " 来疯狂娃娃机和我PK吧！");
			r.State.Invited.Add(r.User.Id + ":" + r.Str("friend"));
			return new Reply { code = 0, msg = "邀请成功" };
		}

		/// <summary>
		/// WarppedFindUser of the Weibo stand-in's friends of a Weibo user: the other players signed in with Weibo (bindId: their Weibo
		/// name), and the seed's Weibo people no player signed in as (to invite).
		/// </summary>
		static List<Dictionary<string, object>> WeiboFriends(Request r)
		{
			var friends = r.State.Accounts.Values.Where(a => a != r.User && a.Bindings.Any(b => b.Type == TYPE_WEIBO))
				.Select(a => FoundPlayer(a, TYPE_WEIBO, a.Bindings.First(b => b.Type == TYPE_WEIBO).Name)).ToList();
			foreach (WeiboFriendSeed f in r.State.Seed.WeiboFriends.Where(f => r.State.FindLogin(TYPE_WEIBO, f.BindId) == null)) {
				friends.Add(new Dictionary<string, object> { ["id"] = -1L, ["bindType"] = TYPE_WEIBO, ["bindId"] = f.BindId, ["name"] = f.Name,
					["nickname"] = f.Name, ["status"] = FIGHT_INVITE });
			}
			return friends;
		}

		static Dictionary<string, object> FoundPlayer(Account a, int bindType, string bindId)
		{
			string weibo = a.Bindings.Where(b => b.Type == TYPE_WEIBO).Select(b => b.Name).FirstOrDefault();
			return new Dictionary<string, object> { ["id"] = a.Id, ["bindType"] = bindType, ["bindId"] = bindId, ["name"] = weibo,
				["nickname"] = a.Nickname, ["status"] = FIGHT_INIT, ["iconUrl"] = a.FigureUrl, ["level"] = a.Level, ["toy"] = a.Toys.Values.Sum() };
		}
	}
}
