// Part of the game-server stand-in: msg/* — feedback and the system messages (seed) each player reads.
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("msg/feedback")]
		object Feedback(Request r)
		{
			if (string.IsNullOrEmpty(r.Str("content"))) {
				return Fail(-6, "参数错误");
			}
			r.State.Feedbacks.Add(new[] { r.User.Id.ToString(), r.Str("content"), r.Str("remark") });
			return Ok();
		}

		/// <summary>messageId: the system message a push notification named; updateRead=True marks it read.</summary>
		[Route("msg/getUserNewSysMessage")]
		object GetUserNewSysMessage(Request r)
		{
			SysMessageSeed m = r.State.Seed.SysMessages.FirstOrDefault(x => x.Id == r.Long("messageId"));
			if (m == null) {
				return Fail(1, "没有这条消息");
			}
			if (r.Bool("updateRead")) {
				r.User.ReadMessages.Add(m.Id);
			}
			return Ok(MessageJson(r, m));
		}

		/// <summary>The system messages the player has not read; updateRead=True marks them read.</summary>
		[Route("msg/loadUserNewSysMessage")]
		object LoadUserNewSysMessage(Request r)
		{
			var unread = r.State.Seed.SysMessages.Where(m => !r.User.ReadMessages.Contains(m.Id)).ToList();
			if (r.Bool("updateRead")) {
				unread.ForEach(m => r.User.ReadMessages.Add(m.Id));
			}
			return Ok(unread.Select(m => MessageJson(r, m)).ToList());
		}

		static object MessageJson(Request r, SysMessageSeed m)
		{
			return new { id = m.Id, userId = r.User.Id, type = 1, msgType = 1, title = m.Title, content = m.Content, createDate = r.State.Started };
		}
	}
}
