/*
 * Wraps native Android features behind static nested classes grouped by area: app and device info,
 * payment, location, analytics, third-party login and binding. Most methods forward to
 * callAndroid, which finds the current Unity player activity and calls a Java instance method on
 * it by name, optionally converting the return value. Some methods skip Java and return fixed
 * values, and ThirdPlatform calls a third-party SDK instead. No state is kept between calls, and
 * every forwarded call looks up the activity again.
 */
using System;
using UnityEngine;

class Platform
{
    public class Binding
    {
        /// <summary>
        /// Only url reaches Java. The type, userId and info parameters are ignored; a fixed type
        /// constant from Constants.Binding, -1L and an empty string are sent in their place.
        /// </summary>
        public static void startBinding(string url, int type, long userId, string info)
        {
            Platform.callAndroid("startBinding", url, Constants.Binding.TYPE_OPEN_QQ, -1L, string.Empty);

            return;

        }
    }

  
    
    public class App
    {
		/// <summary>
		/// Returns a constant false without calling Java.
		/// </summary>
		public static bool isActivatedFromNotification(){
			return false;
		}
        public static string getPhoneNum()
        {
            return callAndroid<string>("getPhoneNum");
        }

        /// <summary>
        /// Nothing comes back to C# from this call, unlike isWifiConnecte, which returns the Java
        /// boolean directly.
        /// </summary>
        public static void checkNetWork()
        {
            callAndroid("checkNetWorkUnity");
        }

        public static bool isWifiConnecte()
        {
            return callAndroid<bool>("isWifiConnected");
        }

        /// <summary>
        /// Only m is sent to Java; t and b are not used.
        /// </summary>
        public static void showToast(string t, string m, string b)
        {
            callAndroid("showToast", m);
        }

        /// <summary>
        /// Both strings go to the Java method takePhotoUnity in this order, and nothing is returned
        /// to C#.
        /// </summary>
        public static void takePhoto(string url, string type)
        {
            callAndroid("takePhotoUnity", url, type);
            return;
        }

        public static void loginXiaomi()
        {
            callAndroid("loginXiaomi");
        }

        /// <summary>
        /// Order id, amount and payment info are all passed as strings and by position, so
        /// reordering these parameters changes what the Java side receives.
        /// </summary>
        public static void payXiaomi(string orderId, string money, string payInfo)
        {
            callAndroid("payXiaomi", orderId, money, payInfo);
        }

        // 检查更新
        public static void checkUpdate()
        {
            callAndroid("checkUpdateUnity");
        }

        

		// 跳转到android market
        public static void startMarket()
        {
           callAndroid("startMarket");
		   return;
        }
		
		public static string getAppPackageName()
        {
            return callAndroid<string>("getAppPackageName");
        }

        public static string getAppVersionName()
        {
            return callAndroid<string>("getAppVersionName");
        }
        public static string getAppVersionCode()
        {
            return callAndroid<string>("getAppVersionCode");
        }
        public static string getAppChannel()
        {
            return callAndroid<string>("getAppChannel");
        }

        public static string getAppPublicKey()
        {
            return callAndroid<string>("getAppPublicKey");
        }

        public static string getAppPlatform()
        {
            // A fixed value, not read from the device or from Java.
            return "1";
        }

        public static string getIMEI()
        {
            return callAndroid<string>("getIMEI");
        }
        
        public static string getIMSI()
        {
            return callAndroid<string>("getIMSI"); ;
        }

        public static string getMAC()
        {
            // The Java result may be null, and null is returned unchanged. Otherwise every colon
            // is removed, so "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF".
            string macAddress = callAndroid<string>("getMAC");
            if (macAddress == null)
            {
                return null;
            }
            return macAddress.Replace(":", string.Empty);
        }
        

        public static string getUUID()
        {
            // Returns an empty string without asking the device.
            return "";
        }

        public static string getSysVersion()
        {
            return callAndroid<string>("getDeviceSofterwareVersion");
        }
        public static string getSysName()
        {
            return "androidos";
        }

        public static string getDeviceResolution()
        {
            // Returns the four-letter text "null", not a null reference, so a caller's null check
            // does not catch it. The same holds for getDeviceUserName.
            return "null";
        }

        public static string getDeviceUserName()
        {
            return "null";
        }

        public static string getLocalizedModel()
        {
            // Returns a fixed "android". The Java method named getLocalizedModel is reached
            // through getDeviceSysName instead.
            return "android";
        }

        public static string getDeviceSysName()
        {
            return callAndroid<string>("getLocalizedModel");
        }

        public static string getDeviceModel()
        {
            return "android";
        }

        public static string getUniqueIdentifier()
        {
            // Makes the same Java call as getIMEI, so it matches getIMEI and getDeviceId.
            return callAndroid<string>("getIMEI");
        }

        public static string getBundleIdentifier()
        {
            // Makes the same Java call as getAppPackageName.
            return callAndroid<string>("getAppPackageName");
        }

        public static string getDeviceId()
        {
            return getIMEI();
        }

        public static string getDeviceAppToken()
        {
            return "";
        }

        public static bool getJailBroken()
        {
            // Constant false; the device is not checked.
            return false;
        }

        public static void clearWebViewCookie()
        {
            callAndroid("clearWebViewCookie");
        }

        public static void startMessageService()
        {
            callAndroid("startMessageService");
        }

        public static void stopMessageService()
        {
            callAndroid("stopMessageService");
        }

        public static bool openURL(string url)
        {

            // The url is not used and no Java call is made, so the result is always false.
            return false;
        }


        public static bool scheduleLocalNotification(int repeatIntervalType, long fireTime, int type, int badge, string sound, string alert)
        {
            // Arguments go to Java by position. Unity picks the Java method from the runtime types
            // of the arguments, so fireTime must stay a long and the rest ints or strings as here,
            // or a different signature is looked up.
            return callAndroid<bool>("scheduleLocalNotification", repeatIntervalType, fireTime, type, badge, sound, alert);
        }

        public static bool clearLocalNotifications(int type)
        {
           return callAndroid<bool>("clearLocalNotifications", type);
        }

        public static bool clearAllLocalNotifications()
        {
            return callAndroid<bool>("clearAllLocalNotifications");
        }

        public static void sendSMSBackground(string telNum, string content, string tips, string goName, string functionName, string orderId, long goodId,long otherId)
        {
            // The Java name is sendSmsBackground, cased differently from this method. goodId and
            // otherId travel as longs.
            callAndroid("sendSmsBackground", telNum, content, tips, goName, functionName, orderId, goodId, otherId);
           
        }
    }

    //--------------计费接口------------------//
    public class Pay
    {
        public static string startPayByAlipay(string orderInfo)
        {
            // Starts the Java payment call and at once returns an empty string, which carries no
            // payment outcome.
            callAndroid("startAlipay", orderInfo);
            return string.Empty;
        }

        // 苹果 IAP 充值
        public static string startPayByIap(string iapProductId)
        {
            // No platform call is made; an empty string is always returned.
            return string.Empty;
        }
    }

    public class Geo
    {
        public static double getLatitude()
        {
          // Unity converts the Java double return value to a C# double.
          return  callAndroid<double>("getLatitude");
        }

        public static double getLongitude()
        {
            return  callAndroid<double>("getLongitude");
        }
    }

    public class Statistic
    {          ///统计自定义事件
        /// <summary>
        /// The four overloads each call a separately named Java method, onEvent1 to onEvent4, so
        /// every mix of label and count has its own Java entry point.
        /// </summary>
        public static void onEvent(string ent)
        {
            callAndroid("onEvent1", ent);
        }

        public static void onEvent(string ent, string label)
        {
            callAndroid("onEvent2", ent, label);
        }
        public static void onEvent(string ent, int acc)
        {
            callAndroid("onEvent3", ent, acc);
        }
        public static void onEvent(string ent, string label, int acc)
        {
            callAndroid("onEvent4", ent, label, acc);
        }
    }

    public class Contact
    {

    }

    public class ThirdPlatform
    {
        /// <summary>
        /// The body is empty, so calling this has no effect.
        /// </summary>
        public static void setApp91()
        {
        }

        public static void initThirdSDK()
        {
			// Passes a fixed mode flag, the literal 0 and six UCConfig values by position. Several
			// share a type, so swapping two of them would still compile.
			UCGameSdk.initSDK(
				 	false,			//true  测试模式，会触发insufficientPayment,     false  SDK的正常模式
					0,
					UCConfig.cpid,
					UCConfig.gameid,
					UCConfig.serverid,
					UCConfig.servername,
					UCConfig.enablePayHistory,
					UCConfig.enableLogout);
        }

        public static void doThirdPlatformLogin()
        {
			// The login result is not returned here; only the fixed flag and the nickname are
			// passed.
			UCGameSdk.login(
						false,
						"疯狂娃娃机");//游戏昵称
        }
		
    }

    //--------------翼支付------------------//
    public class BestPay
    {
        public static void bestPayPayAction(string gameObject,
                                            string function,
                                            string orderId,
                                            long goodId,
                                            long otherId,
                                            string partnerid,
                                            string partnername,
                                            string supplyorgcode1,
                                            string supplyorgcode2,
                                            string supplyorgcode3,
                                            string supplyorgcode4,
                                            string productno,
                                            string partnerorderid,
                                            string orderid,
                                            string txnamount,
                                            string rating,
                                            string goodsname,
                                            string goodscount,
                                            string sig)
        {
            // Forwards all nineteen arguments by position to the Java method of the same name.
            // orderId and orderid are separate parameters, and both are sent. goodId and otherId
            // go as longs, and everything else goes as strings.
            callAndroid("bestPayPayAction",
                        gameObject,
                        function,
                        orderId,
                        goodId,
                        otherId,
                        partnerid,
                        partnername,
                        supplyorgcode1,
                        supplyorgcode2,
                        supplyorgcode3,
                        supplyorgcode4,
                        productno,
                        partnerorderid,
                        orderid,
                        txnamount,
                        rating,
                        goodsname,
                        goodscount,
                        sig);
        }
    }

    // 调用android函数
    public static void callAndroid(string methodName, params object[] args)
    {
        // Calls the named Java void method on the current activity. The params array is expanded
        // into the Java call's arguments, so an empty args list calls the no-argument Java method.
        currentActivity().Call(methodName, args);
    }

    public static ReturnType callAndroid<ReturnType>(string methodName, params object[] args)
    {
        // Same as the void form, but Unity converts the Java return value to ReturnType. Callers
        // here use string, bool and double.
        return currentActivity().Call<ReturnType>(methodName, args);
    }


    /// <summary>  
    /// 得到当前活动的Activity对象（类型是AndroidJavaObject）  
    /// </summary>  
    /// <returns></returns>  
    public static AndroidJavaObject currentAndroidPlayerActivity()
    {
        // Reads the static currentActivity field of Unity's player class through JNI. A new
        // AndroidJavaClass is built on every call, so each callAndroid repeats this lookup.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity;
    }

    public static AndroidJavaObject currentActivity() //只是把这个方法名字改下，跟原来的功能一样,兼容老的代码  
    {
        // Delegates to currentAndroidPlayerActivity with no change in behavior.
        return currentAndroidPlayerActivity();
    }

    public static string getPlatform()
    {
        // Android gives "android" and iPhone gives "ios". Every other runtime platform, for
        // example the editor, falls through to "android".
        if (Application.platform == RuntimePlatform.Android)
        {
            return "android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "ios";
        }

        // 其他都认为是android
        return "android";
    }

    public static void exit()
    {
        // Sends the Java exit call with no arguments and no result.
        callAndroid("exit");
    }
}
