// Part of the game-server stand-in: user/* — profile, phone, receiver details, password, exp, guide, login statistics.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("user/getInfo")]
		object GetInfo(Request r)
		{
			return Ok(r.User.User());
		}

		[Route("user/getBindingInfo2")]
		object GetBindingInfo2(Request r)
		{
			return Ok(r.User.BindingList());
		}

		/// <summary>The bound phone, and whether a password is set.</summary>
		[Route("user/getPhoneNum")]
		object GetPhoneNum(Request r)
		{
			return Ok(new { phone = r.User.Phone, passwd = r.User.HasPassword });
		}

		[Route("user/changePhoneNum")]
		object ChangePhoneNum(Request r)
		{
			string phone = r.Str("phone");
			Account other = r.State.FindPhone(phone);
			if (other != null && other != r.User) {
				return Fail(-9, "手机号已被绑定");
			}
			r.User.Phone = phone;
			return Ok();
		}

		/// <summary>UserDetail: the prize receiver's name and address.</summary>
		[Route("user/getUserDetail")]
		object GetUserDetail(Request r)
		{
			Account a = r.User;
			return Ok(new { userId = a.Id, name = a.ReceiverName, addr = a.Address, updateDate = a.UpdateDate, createDate = a.RegisterDate });
		}

		[Route("user/changeUserDetailName")]
		object ChangeUserDetailName(Request r)
		{
			r.User.ReceiverName = r.Str("name");
			return Ok();
		}

		[Route("user/changeUserDetailAddress")]
		object ChangeUserDetailAddress(Request r)
		{
			r.User.Address = r.Str("address");
			return Ok();
		}

		[Route("user/changeUserGender")]
		object ChangeUserGender(Request r)
		{
			r.User.Gender = r.Int("gender");
			return Ok();
		}

		[Route("user/changeUserNickname")]
		object ChangeUserNickname(Request r)
		{
			string nickname = r.Str("nickname");
			if (string.IsNullOrEmpty(nickname)) {
				return Fail(1004, "用户名为4-10个字符（2-5个汉字）");
			}
			r.User.Nickname = nickname;
			return Ok();
		}

		/// <summary>passwd: md5 of the new password (then the phone sign-in takes it).</summary>
		[Route("user/changePasswd")]
		object ChangePasswd(Request r)
		{
			r.User.Password = r.Str("passwd");
			return Ok();
		}

		/// <summary>Adds exp; each time the exp reaches the "user_level" config's need for the next level, the level goes up.</summary>
		[Route("user/changeUserExp")]
		object ChangeUserExp(Request r)
		{
			Account a = r.User;
			a.Exp += r.Long("exp");
			JArray grow = JArray.Parse(r.State.Seed.Config("user_level"));
			bool levelUp = false;
			while (true) {
				JToken next = grow.FirstOrDefault(g => (long)g["level"] == a.ExpLevel + 1);
				if (next == null || a.Exp < (long)next["exp"]) {
					break;
				}
				a.Exp -= (long)next["exp"];
				a.ExpLevel++;
				levelUp = true;
			}
			return Ok(new { level = a.ExpLevel, exp = a.Exp, levelUp = levelUp });
		}

		/// <summary>The in-machine tutorial is done: the two toys caught (toy1, toy2: toy indexes of the machine) are the player's.</summary>
		[Route("user/commitNewerGuide")]
		object UserCommitNewerGuide(Request r)
		{
			Account a = r.User;
			LevelSeed l = r.State.Seed.Level(r.Int("levelType"), r.Int("levelNum"));
			UserLevelRec ul = a.UserLevel(r.Int("levelType"), r.Int("levelNum"));
			int[] toys = { r.Int("toy1", -1), r.Int("toy2", -1) };
			if (l == null || ul == null || toys.Any(i => i < 0 || i >= l.Toys.Count || l.Toys[i] == null)) {
				return Fail(-6, "参数错误");
			}
			foreach (int i in toys) {
				ul.Cnt[i]++;
				ul.Tot[i]++;
				a.AddToy(l.Toys[i].Value, 1);
			}
			a.ExtraStatus = 1;
			return Ok();
		}

		[Route("user/getUserLoginStatistics")]
		object GetUserLoginStatistics(Request r)
		{
			return Ok(r.User.LoginStatistics());
		}
	}
}
