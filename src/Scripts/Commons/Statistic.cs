/*
 * Sends analytics events to Platform.Statistic. The nested Login class holds label constants for
 * each login path, and each of its helpers sends the shared EVENT id with one label. Those helpers
 * call onEvent by its bare name. Because Login has no onEvent of its own, the name resolves to the
 * enclosing Statistic.onEvent(string, string) before the static import is considered. That
 * overload then forwards to Platform.Statistic.
 */
using static Platform;

public class Statistic
{
	public Statistic() {}
	
	/// <summary>
	/// Every label here is reported under the same event id, so each login outcome can be told
	/// apart only by its label string.
	/// </summary>
	public static class Login
	{
		public const string EVENT = "Login";
		public const string ON_WEIBO_LOGIN_CLICKED="OnWeiboLoginClicked";
		public const string ON_WEIBO_LOGIN_FAILED="OnWeiboLoginFailed";
		public const string ON_WEIBO_LOGIN_SUCCESS="OnWeiboLoginSuccess";
		
		public const string ON_OPENQQ_LOGIN_CLICKED="OnOpenQQLoginClicked";
		public const string ON_OPENQQ_LOGIN_FAILED="OnOpenQQLoginFailed";
		public const string ON_OPENQQ_LOGIN_SUCCESS="OnOpenQQLoginSuccess";
		
		public const string ON_MOBILE_LOGIN_CLICKED="OnMobileLoginClicked";
		public const string ON_MOBILE_LOGIN_FAILED="OnMobileLoginFailed";
		public const string ON_MOBILE_LOGIN_SUCCESS="OnMobileLoginSuccess";
		
		public const string ON_AUTO_LOGIN_START="OnAutoLoginStart";
		public const string ON_AUTO_LOGIN_FAILED="OnAutoLoginFailed";
		public const string ON_AUTO_LOGIN_SUCCESS="OnAutoLoginSuccess";
		
		/// <summary>
		/// Unlike the other providers, the 91 path has a start label and no clicked label.
		/// </summary>
		public const string ON_91_LOGIN_START = "On91LoginStart";
       	public const string ON_91_LOGIN_FAILED = "On91LoginFailed";
	    public const string ON_91_LOGIN_Success = "On91LoginSuccess";


		/// <summary>
		/// Each helper takes no arguments and sends exactly one EVENT/label pair, with no count
		/// value.
		/// </summary>
		public static void OnWeiboLoginClicked()
		{
			onEvent(EVENT, ON_WEIBO_LOGIN_CLICKED);
		}
		
		public static void OnWeiboLoginFailed()
		{
			onEvent(EVENT, ON_WEIBO_LOGIN_FAILED);
		}
		
		public static void OnWeiboLoginSuccess()
		{
			onEvent(EVENT, ON_WEIBO_LOGIN_SUCCESS);
		}
		
		public static void OnOpenQQLoginClicked()
		{
			onEvent(EVENT, ON_OPENQQ_LOGIN_CLICKED);
		}
		
		public static void OnOpenQQLoginFailed()
		{
			onEvent(EVENT, ON_OPENQQ_LOGIN_FAILED);
		}
		
		public static void OnOpenQQLoginSuccess()
		{
			onEvent(EVENT, ON_OPENQQ_LOGIN_SUCCESS);
		}
		
		public static void OnMobileLoginClicked()
		{
			onEvent(EVENT, ON_MOBILE_LOGIN_CLICKED);
		}
		
		/// <summary>
		/// The clicked helper for this provider reports the ON_91_LOGIN_START label.
		/// </summary>
		public static void On91LoginClicked() {
			onEvent(EVENT, ON_91_LOGIN_START);
		}
		public static void On91LoginFailed() {
			onEvent(EVENT,ON_91_LOGIN_FAILED);
		}
		public static void On91LoginSuccess() {
			onEvent(EVENT,ON_91_LOGIN_Success);
		}
		
		public static void OnMobileLoginFailed()
		{
			onEvent(EVENT, ON_MOBILE_LOGIN_FAILED);
		}
		
		public static void OnMobileLoginSuccess()
		{
			onEvent(EVENT, ON_MOBILE_LOGIN_SUCCESS);
		}
		
		public static void OnAutoLoginStart()
		{
			onEvent(EVENT, ON_AUTO_LOGIN_START);
		}
		
		public static void OnAutoLoginFailed()
		{
			onEvent(EVENT, ON_AUTO_LOGIN_FAILED);
		}
		
		public static void OnAutoLoginSuccess()
		{
			onEvent(EVENT, ON_AUTO_LOGIN_SUCCESS);
		}
		
	}
	
	/// <summary>
	/// The four overloads add nothing themselves: they pass event id, optional label and optional
	/// int acc unchanged to the platform statistic layer.
	/// </summary>
	public static void onEvent(string ent)
	{
		Platform.Statistic.onEvent(ent);
	}
	
	public static void onEvent(string ent, string label)
	{
		Platform.Statistic.onEvent(ent, label);
	}

	public static void onEvent(string ent, int acc)
	{
		Platform.Statistic.onEvent(ent, acc);
	}
	
	public static void onEvent(string ent, string label, int acc)
	{
		Platform.Statistic.onEvent(ent, label, acc);
	}
}
