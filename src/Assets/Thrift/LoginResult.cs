/*
 * A login response. Its data extends User with play info and a cons bundle of startup constants.
 * appUrl, type and cookie sit at the top level beside data, not inside it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// validate/loginWithBinding, loginWithToken, loginWith91 及绑定页面返回的结果
/// </summary>
public class LoginResult : Result
{
	public DataType data;
	//客户端版本过低时的下载地址
	public String appUrl;
	//绑定页面返回
	public int? type;
	public String cookie;

	public class DataType : User
	{
		public PlayInfo playInfo;
		public ConstantsArgs cons;
	}

	//登录时下发的常量
	public class ConstantsArgs
	{
		public int minPush;
		public long? pushMinInterval;
		public List<Level> levelList;
		public List<UserLevel> userLevelList;
		public Account accountInfo;
		/// <summary>
		/// These reuse nested types from other result classes, so the same JSON shapes deserialize
		/// in both places.
		/// </summary>
		public GetAppStoreUrlResult.DataType appStoreUrl;
		public List<GetBindingsResult.BindingInfo> binding;
		public List<GuideResult.Guide> guide;
		public List<LoginAward> loginAwards;
		public UserLoginStatistics userLoginStatistics;
		public List<Capsule> capsules;
		public List<SilverBack> silverBack;
		public List<AssetInfoResult> assetInfo;
	}
}
