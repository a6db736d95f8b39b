/// <summary>
/// Enumerations shared across the game: server result codes, sex, PK catcher types and levels,
/// distribution platforms, play-room states, PK message types, and tween direction settings.
/// WeltelixResult attaches a display text to each code through the System.ComponentModel
/// Description attribute, which callers read by reflection. Negative codes are general errors, OK
/// is zero, and the positive codes are grouped into thousand-wide ranges by feature. Every member
/// has an explicit value, so reordering members leaves the numbers unchanged.
/// </summary>
public enum WeltelixResult
{

	/// <summary>
	/// Sits far below the other negative codes, apart from the -1 to -9 range.
	/// </summary>
	[System.ComponentModel.Description("客户端错误")]
	ERROR_CLIENT   = -1000,


	[System.ComponentModel.Description("手机号已被绑定")]
	PHONE_BINDING = -9,

	[System.ComponentModel.Description("Api版本过低")]
	ERROR_API_VERSION = -8,

	[System.ComponentModel.Description("异常错误")]
	ERROR_EXCEPTION = -7,

	[System.ComponentModel.Description("参数错误")]
	ERROR_PARAM = -6,

	[System.ComponentModel.Description("Method Invoke Error")]
	ERROR_INVOKE = -5,

	[System.ComponentModel.Description("Method Access Error")]
	ERROR_ACCESS = -4,

	[System.ComponentModel.Description("No such Method")]
	ERROR_NO_METHOD = -3,

	[System.ComponentModel.Description("No Result")]
	ERROR_NO_RESULT = -2,

	[System.ComponentModel.Description("Unknown Error")]
	ERROR_UNKNOWN = -1,

	/// <summary>
	/// Same values as Code.Ok and Code.False.
	/// </summary>
	[System.ComponentModel.Description("Ok")]
	OK = 0,

	[System.ComponentModel.Description("False")]
	FALSE = 1,


	[System.ComponentModel.Description("客户端版本过低")]
	LOGIN_CLIENT_VERSION_TOO_LOW = 3,

	[System.ComponentModel.Description("请登录")]
	LOGIN = 4,

	[System.ComponentModel.Description("token错误")]
	TOKEN_ERROR = 5,

	[System.ComponentModel.Description("token超时")]
	TOKEN_EXPIRE = 6,


	/// <summary>
	/// Values 10 through 12 carry the same description text as LOGIN.
	/// </summary>
	[System.ComponentModel.Description("请登录")]
	BIND_STATE_ERROR = 10,

	[System.ComponentModel.Description("请登录")]
	BIND_TYPE_ERROR = 11,

	[System.ComponentModel.Description("请登录")]
	BIND_GET_TOKEN_ERROR = 12,

	[System.ComponentModel.Description("每天只能兑换一次")]
	BALANCE_TIMEOUT = 13,

	[System.ComponentModel.Description("钱币不够了")]
	BALANCE_INSUFFICIENT = 20,

	[System.ComponentModel.Description("本轮已经开始")]
	FIGHT_ALREADY_BEGIN = 30,



	[System.ComponentModel.Description("加密错误")]
	CRYPT_ERROR = 100,

	/// <summary>
	/// Codes 1000 to 1005 concern accounts; later thousands cover Weibo binding, toys and level,
	/// PK, silver rewards and level periods.
	/// </summary>
	[System.ComponentModel.Description("这个用户名还没注册呢")]
	USER_NOT_EXIST = 1000,

	[System.ComponentModel.Description("密码不对哦~")]
	USER_PASSWD_ERROR = 1001,

	[System.ComponentModel.Description("用户名已存在")]
	USER_EXIST = 1002,

	[System.ComponentModel.Description("这个账号由于不当操作，被关小黑屋了")]
	USER_LOCKED = 1003,

	[System.ComponentModel.Description("用户名为4-10个字符（2-5个汉字）")]
	USER_NAME_UNUSABLE = 1004,

	[System.ComponentModel.Description("请填入密码")]
	USER_IPT_PW = 1005,



	[System.ComponentModel.Description("微博授权出错")]
	WEIBO_BIND_ERROR = 2000,

	[System.ComponentModel.Description("重新绑定微博")]
	WEIBO_BIND_REBIND = 2001,


	[System.ComponentModel.Description("不能出售最后一个娃娃")]
	CAN_NOT_SELL_LAST_TOY = 3000,

	[System.ComponentModel.Description("等级不够哦")]
	USER_LEVEL_NOT_ENOUGH = 3001,



	[System.ComponentModel.Description("对方PK功能未解锁，无法接受PK")]
	USER_PK_LOCKED = 4000,



	[System.ComponentModel.Description("不能重复领取")]
	SILVER_BACK_ALEARDAY_GET = 5000,

	[System.ComponentModel.Description("领取时间还没有到")]
	SILVER_BACK_NOT_TIME = 5001,



	[System.ComponentModel.Description("本期尚未开始")]
	LEVEL_NOT_START = 6000,

	[System.ComponentModel.Description("本期已经结束")]
	LEVEL_ALEARDY_END = 6001
}

public enum Code
{
	Ok    = 0,
	False = 1
}

public enum Sex
{
	Male   = 0,
	Female = 1,
	/// <summary>
	/// Equals the number of real sexes above, so it can serve as a loop or array bound.
	/// </summary>
	SEX_MAX= 2
}

public enum PKCatcherType
{
	Silver = 0,
	Gold   = 1,
	/// <summary>
	/// These names repeat the values 0 and 1, so a value alone cannot tell Silver, SILVER and
	/// C_TYPE_PK apart, and ToString on such a value may give any of them.
	/// </summary>
	SILVER = 0,
	GOLD   = 1,
	C_TYPE_PK   = 0,
	C_TYPE_TEST = 1,
}

public enum PKCatcherSubType
{
	/// <summary>
	/// Starts at 1, not 0.
	/// </summary>
	Level1 = 1,
	Level2 = 2,
}

public enum PLATFORM
{
	platform91 = 0,
	normal     = 1,//默认
	uc         = 2,//uc
	mi         = 3,//小米
	gfan       = 4,//机锋
};

public enum PlayRoomStatus
{
	/// <summary>
	/// Values rise as a room moves from unready through two ready steps to playing and ending.
	/// </summary>
	UnReady = 0,
	Ready1  = 1,
	Ready2  = 2,
	Playing = 3,
	End     = 4,
}

public enum MSGTYPE
{
	/// <summary>
	/// Numbering starts at 1 and each value is fixed explicitly.
	/// </summary>
	TestMessage         = 1,
	RequestBeginPK      = 2,
	BeginPKResponse     = 3,
	RequestReady        = 4,
	ReadyResponse       = 5,
	MatchingSuccess     = 6,
	StartPK             = 7,
	RequestCatchToy     = 8,
	CatchToyResponse    = 9,
	ExitPK              = 10,
	RequestEndPK        = 11,
	EndPKResponse       = 12,
	RequestOnlineCount  = 13,
	OnlineCountResponse = 14,
	PlayerExit          = 15,
}


namespace AnimationOrTween
{
	/// <summary>
	/// The sign gives the direction, and 0 means toggle.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle  = 0,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing        = 0,
		EnableThenPlay   = 1
	}

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction: -1 goes with Reverse and 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable        = 0,
		DisableAfterForward = 1
	}
}
