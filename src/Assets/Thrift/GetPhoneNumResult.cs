using System;

/// <summary>
/// user/getPhoneNum, user/changePasswd, store/getPropBoxKey, store/openPropBox, account/getVipCount 返回的结果
/// </summary>
public class GetPhoneNumResult : Result
{
	public PhoneNum data;

	public class PhoneNum
	{
		public String phone;
		//是否已设置密码
		public bool? passwd;
		public int? boxKey;
		public long vipCount;
	}
}
