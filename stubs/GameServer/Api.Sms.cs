// Part of the game-server stand-in: sms/* — binding a phone by a code; stands in for the SMS gateway by printing the code.
using System;

namespace GameServer
{
	public partial class Api
	{
		[Route("sms/getValidateCode")]
		object GetValidateCode(Request r)
		{
			string phone = r.Str("phone");
			Account other = r.State.FindPhone(phone);
			if (other != null && other != r.User) {
				return Fail(-9, "手机号已被绑定");
			}
			r.User.SmsPhone = phone;
			r.User.SmsCode = r.State.Random.Next(0, 1000000).ToString("D6");
			Console.WriteLine("[sms] to " + phone + ": 验证码 " + r.User.SmsCode);
			return Ok();
		}

		/// <summary>The code last sent binds its phone to the player.</summary>
		[Route("sms/validateCode")]
		object ValidateCode(Request r)
		{
			Account a = r.User;
			if (a.SmsCode == null || a.SmsCode != r.Str("code")) {
				return Fail(1, "验证码错误");
			}
			a.Phone = a.SmsPhone;
			a.SmsCode = null;
			return Ok();
		}
	}
}
