/*
 * Wraps the game server's remote calls in nested classes grouped by area (login, social, shop,
 * payment, play, user, messages and more), and holds no static fields. Most methods turn their
 * typed arguments into a Dictionary<string, string> and pass it to RPC.request with a service
 * name, a method name, the constant 0 and the caller's callback. They return the RPC.RPCTask they
 * get back. Numbers become text by concatenation with string.Empty or by ToString. Optional values
 * are left out when null, or when an id is below zero. Login calls first hand the dictionary to
 * LoginControl.addLoginParams. UrlEncode, Third and BestPay depart from this pattern: one
 * percent-encodes text, one builds a full query URL, and one uses a four-argument RPC.request form
 * that takes a raw string body.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Callers reach every call through a nested class, for example WeltelixAPI.Play.enterLevel(1, 2,
/// cb). The only member at this level is the static UrlEncode helper.
/// </summary>
public class WeltelixAPI
{
	#region Utils
	/// <summary>
	/// Percent-encodes every UTF-8 byte of the input, including letters and digits, rather than
	/// only reserved characters. For example, "A1" becomes "%41%31" and "a=b" becomes "%61%3d%62".
	/// The output is always three characters per byte, and an empty input gives an empty result.
	/// </summary>
	public static string UrlEncode(string str)  
	{  
		// A null input returns null, so alipayCommitOrder passes null content on unchanged.
		if (str == null)  
			return null;  
		System.Text.StringBuilder result=new System.Text.StringBuilder();
		// Encoding to UTF-8 first means a non-ASCII character yields one %xx group per byte. For
		// example, "é" is the two bytes C3 A9 and becomes "%c3%a9".
		byte[] utfBytes = Encoding.UTF8.GetBytes(str);
		for (int i = 0; i < utfBytes.Length; i++)  
		{
            // Convert.ToString with base 16 gives lowercase hex with no leading zero, so PadLeft
            // keeps every group two digits wide. For example, byte 0x0A gives "a", which is padded
            // to "0a", and the appended text is "%0a".
            result.Append("%" + System.Convert.ToString(utfBytes[i], 16).PadLeft(2, '0'));
		}
		return result.ToString();  
	}  
	#endregion
	
	/// <summary>
	/// Login and account-binding calls to the "validate" service. Every method here except getUCID
	/// passes its dictionary through LoginControl.addLoginParams before sending.
	/// </summary>
	public static class Validate
	{
		/// <summary>
		/// Sends the caller's four values under the keys uin, sessionId, nickname and figure. The
		/// figure URL goes under the shorter key "figure". A null argument is stored as a null
		/// value, because Dictionary allows null values but not null keys.
		/// </summary>
		public static RPC.RPCTask do91Login(string uin, 
                                            string sessionId, 
                                            string nickname, 
                                            string figureUrl, 
                                            RPC.Callback cb)
		{
			// Fresh dictionary per call, so parameters from one login attempt never carry over
			// into the next.
			Dictionary<string, string> prams = new Dictionary<string,string> ();
			prams.Add ("uin", uin);
			prams.Add ("sessionId", sessionId);
			prams.Add ("nickname", nickname);
			prams.Add ("figure", figureUrl);

			// The caller's keys are already in place when addLoginParams receives the dictionary,
			// and the request is built only after it returns.
			LoginControl.addLoginParams (prams);

			return RPC.request ("validate", "loginWith91", prams, 0, cb);
		}
		
		/// <summary>
		/// The numeric type is sent as decimal text, for example 2 becomes "2". The password is
		/// hashed by Md5.md5 before it goes into the dictionary, so only the hash is passed to
		/// RPC.request. The server method is "loginWithBinding".
		/// </summary>
		public static RPC.RPCTask doLogin (string userName, 
                                           string password, 
		                                   int type, 
                                           RPC.Callback cb)
        {
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("type", type + string.Empty);
			prams.Add("username", userName);
			prams.Add("password", Md5.md5(password));

			LoginControl.addLoginParams (prams);

			// "create" is added after addLoginParams. Dictionary.Add throws ArgumentException on a
			// duplicate key, so that call must not already have put a "create" entry in.
			prams.Add("create", "true");

			return RPC.request("validate", "loginWithBinding", prams, 0, cb);
		}

		/// <summary>
		/// The token is always sent. The type is sent only when the nullable argument has a value:
		/// a type of 3 adds "type" = "3", while null leaves the key out entirely.
		/// </summary>
		public static RPC.RPCTask loginWithToken(string token, int? type, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("token", token);
			// Comparing an int? with null checks HasValue, and ToString on a set int? yields plain
			// digits.
			if (type != null) {
				prams.Add("type", type.ToString());
			}
			
			LoginControl.addLoginParams (prams);

			return RPC.request("validate", "loginWithToken", prams, 0, cb);
		}

        /// <summary>
        /// Sends the phone number and the password under the key "passwd", both as given. Login
        /// parameters from addLoginParams are added after them.
        /// </summary>
        public static RPC.RPCTask bindPhone(string phone, string password, RPC.Callback cb)
        {
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("phone", phone);
			prams.Add("passwd", password);

			LoginControl.addLoginParams (prams);

			return RPC.request("validate", "bindPhone", prams, 0, cb);
		}

        /// <summary>
        /// Sends seven keys: the four ints as decimal text, and sid, apikey and server as given. It
        /// is the only Validate call that skips addLoginParams, so the dictionary holds exactly
        /// these seven entries.
        /// </summary>
        public static RPC.RPCTask getUCID(string sid, 
                                          int cpid, 
                                          int gameid, 
                                          int serverid, 
                                          int channelid, 
                                          string apikey,
                                          string server,
                                          RPC.Callback cb)
        { 
		 	Dictionary<string, string> prams = new Dictionary<string,string> ();
			
			prams.Add("sid", sid);
			prams.Add("cpid", cpid + string.Empty);
			prams.Add("gameid", gameid + string.Empty);
			prams.Add("serverid", serverid + string.Empty);
			prams.Add("channelid", channelid + string.Empty);
			prams.Add("apikey", apikey);
			prams.Add("server",server);
			return RPC.request("validate", "getUCID", prams, 0, cb);
		}
	}

	/// <summary>
	/// Friend and player discovery calls. Most go to the "social" service, but the nearby search
	/// goes to "location" and the name search goes to "usersearch".
	/// </summary>
	public static class Social
	{
		/// <summary>
		/// Passes null instead of a dictionary, like getFriendsRenren. Most other calls in this
		/// class build a dictionary even when it has few keys.
		/// </summary>
		public static RPC.RPCTask getFriendsContactor(RPC.Callback cb)
        {
			return RPC.request("social", "getFriendsContactor", null, 0, cb);
		}
		
		/// <summary>
		/// The index is the only parameter, sent as decimal text. For example, 0 becomes "0".
		/// </summary>
		public static RPC.RPCTask getFriendsSina(int index, RPC.Callback cb)
        {
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("index", index + string.Empty);
			return RPC.request("social", "getFriendsSina", prams, 0, cb);
		}
		
		public static RPC.RPCTask getFriendsRenren(RPC.Callback cb)
        {
			return RPC.request("social", "getFriendsRenren", null, 0, cb);
		}
		
		/// <summary>
		/// Sends both coordinates and the paging values start and count to the server method
		/// location/getNearby. Each number becomes text by concatenation with string.Empty.
		/// </summary>
		public static RPC.RPCTask getFriendsAround(double longitude, 
				double latitude, 
                int start, 
                int count, 
                RPC.Callback cb)
        {
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("longitude", longitude + string.Empty);
			prams.Add("latitude", latitude + string.Empty);
            prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
			return RPC.request("location", "getNearby", prams, 0, cb);
		}
		
		/// <summary>
		/// The search text is sent under the key "keywords", not "name". It goes to
		/// usersearch/search together with start and count for paging.
		/// </summary>
		public static RPC.RPCTask getFriendsByName(string name, 
				int start, 
				int count, 
                RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("keywords", name);
			prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
			return RPC.request("usersearch", "search", prams, 0, cb);
		}

		/// <summary>
		/// The C# name keeps its spelling, but the server method it calls is "inviteFriend". The
		/// friend name goes under "friend" and the type as decimal text.
		/// </summary>
		public static RPC.RPCTask inviteFirend(string friendName, int type, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("friend", friendName);
			prams.Add("type", type + string.Empty);
			return RPC.request("social", "inviteFriend", prams, 0, cb); 
		}

		/// <summary>
		/// userData is sent as one string under "users", as given, and the binding type goes under
		/// "type".
		/// </summary>
		public static RPC.RPCTask getUsersByBindId(string userData,
				int bindType,
                RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("users", userData);
			prams.Add("type", bindType + string.Empty);
			return RPC.request("social", "getUsersByBindId", prams, 0, cb); 
		}
	}

	/// <summary>
	/// Shop calls to the "store" service: listings, item detail, exchange-order paging, VIP and
	/// prop purchases, the prop box and show-off posts.
	/// </summary>
	public static class PropShop
    {
		/// <summary>
		/// The server method is named "getPropStoreList", not "getPropShopList", and no parameters
		/// are passed.
		/// </summary>
		public static RPC.RPCTask getPropShopList(RPC.Callback cb)
		{
			return RPC.request("store", "getPropStoreList", null, 0, cb);
		}

        public static RPC.RPCTask getPropShopDetail(int goodId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            return RPC.request("store", "getPropShopDetail", prams, 0, cb);
        }
		
		/// <summary>
		/// Paged request: start and count are sent as decimal text under the keys of the same name.
		/// </summary>
		public static RPC.RPCTask getExchangeOrderList(int start,
                int count, 
		        RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string,string>();
			prams.Add("start", start + string.Empty);
			prams.Add("count", count + string.Empty);
			return RPC.request("store", "getExchangeOrderList", prams, 0, cb);
		} 

		/// <summary>
		/// payVip and payProp send the same single "goodId" key and differ only in the server
		/// method name.
		/// </summary>
		public static RPC.RPCTask payVip(int goodId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			prams.Add("goodId", goodId + string.Empty);
			return RPC.request("store", "payVip", prams, 0, cb);
		}

		public static RPC.RPCTask payProp(int goodId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			prams.Add("goodId", goodId + string.Empty);
			return RPC.request("store", "payProp", prams, 0, cb);
		}

		/// <summary>
		/// Sends an empty dictionary, as openPropBox does, so the service and method names alone
		/// identify the request.
		/// </summary>
		public static RPC.RPCTask getPropBoxKey(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			return RPC.request("store", "getPropBoxKey", prams, 0, cb);
		}

		public static RPC.RPCTask openPropBox(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			return RPC.request("store", "openPropBox", prams, 0, cb);
		}

        /// <summary>
        /// Sends seven keys. goodId and vip are converted to decimal text, and the five strings are
        /// passed unchanged, so any of them can be null.
        /// </summary>
        public static RPC.RPCTask showOff(int goodId, string goodName, string orderId,
            string content, string iconUrl, string userUrl, int vip, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            prams.Add("goodName", goodName);
            prams.Add("orderId", orderId);
            prams.Add("content",content);
            prams.Add("iconUrl",iconUrl);
            prams.Add("userUrl", userUrl);
            prams.Add("vip", vip + string.Empty);
            return RPC.request("store", "showOff",prams,0,cb);
        } 

        /// <summary>
        /// Makes the same wire call as Store.getShowOffList, store/getShowOffList with start and
        /// count, so either entry point reaches the same server method.
        /// </summary>
        public static RPC.RPCTask getShowOffList(int start,
                int count,  
                RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
            return RPC.request("store", "getShowOffList", prams, 0, cb);
        }
   	}

    /// <summary>
    /// Payment-channel calls, all to the "pay" service. Each create method sends goodId and adds
    /// otherId only when otherId is zero or greater. The commit methods add the orderId returned by
    /// the caller's own flow.
    /// </summary>
    public static class Pay
    {
        /// <summary>
        /// Card-type codes kept as string constants. yeepayNonBankcardPay takes its cardType as a
        /// plain string, so nothing forces callers to use one of these three.
        /// </summary>
        public static class YeepayCardType
        {
            public const string SHENZHOUXING = "SZX";
            public const string UNICOM = "UNICOM";
            public const string TELECOM = "TELECOM";
        }



        /// <summary>
        /// Worked example of the otherId rule: -1 leaves the key out, 0 sends "0", and 42 sends
        /// "42". The server method is alipayCreateOrder.
        /// </summary>
        public static RPC.RPCTask alipayCreateOrder(int goodId, 
                long otherId, 
                RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("goodId", goodId + string.Empty);
            // The test is otherId > -1, so zero counts as present. Any negative value, not just
            // -1, drops the key.
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            return RPC.request ("pay", "alipayCreateOrder", prams, 0, cb);
        }
		
        /// <summary>
        /// The content is replaced by its UrlEncode form before it is stored, so every byte travels
        /// as %xx; for example "&amp;" becomes "%26". Null content stays null.
        /// </summary>
        public static RPC.RPCTask alipayCommitOrder(string content, 
		    RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            content = UrlEncode(content);
            prams.Add ("content", content);
            return RPC.request ("pay", "alipayCommitOrder", prams, 0, cb);
        }
		
        /// <summary>
        /// Same create shape as the Alipay version: goodId always, otherId only when it is not
        /// negative, sent to pay/iapCreateOrder.
        /// </summary>
        public static RPC.RPCTask iapCreateOrder(int goodId, 
                long otherId, 
                RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("goodId", goodId + string.Empty);
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            return RPC.request ("pay", "iapCreateOrder", prams, 0, cb);
        }
		
        /// <summary>
        /// Concatenating orderId with string.Empty turns a null orderId into "" rather than null.
        /// goodId is a long here, while the create methods take an int. The receipt is sent under
        /// the hyphenated key "receipt-data".
        /// </summary>
        public static RPC.RPCTask iapCommitOrder(string orderId, 
                                                 long goodId, 
                                                 long otherId, 
                                                 string receiptData, 
                                                 RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("orderId", orderId + string.Empty);
            prams.Add ("goodId", goodId + string.Empty);
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            prams.Add ("receipt-data", receiptData);
            return RPC.request ("pay", "iapCommitOrder", prams, 0, cb);
        }
		
		
        /// <summary>
        /// Creates a Yeepay order with the shared goodId and optional otherId pattern.
        /// </summary>
        public static RPC.RPCTask yeepayCreateOrder(int goodId, 
                long otherId, 
                RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("goodId", goodId + string.Empty);
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            return RPC.request ("pay", "yeepayCreateOrder", prams, 0, cb);
        }
		
        /// <summary>
        /// The card amounts, numbers and passwords are each passed through as one string,
        /// unchanged. cardType is a plain string and is not checked against YeepayCardType. The
        /// usual otherId rule applies before these keys are added.
        /// </summary>
        public static RPC.RPCTask yeepayNonBankcardPay(int goodId,
            long otherId,
            string cardAmounts,
            string cardNos,
            string cardPasswords,
            string cardType,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("goodId", goodId + string.Empty);
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            prams.Add ("cardAmounts", cardAmounts);
            prams.Add ("cardNos", cardNos);
            prams.Add ("cardPasswords", cardPasswords);
            prams.Add ("cardType", cardType);
            return RPC.request ("pay", "yeepayNonBankcardPay", prams, 0, cb);
        }
		
        /// <summary>
        /// The orderId is stored as given, so null stays null. The commit methods instead
        /// concatenate it with string.Empty.
        /// </summary>
        public static RPC.RPCTask yeepayCheckOrder(string orderId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("orderId", orderId);
            
            return RPC.request ("pay", "yeepayCheckOrder", prams, 0, cb);
        }

		/// <summary>
		/// Creates an order for this channel using the shared goodId and optional otherId keys.
		/// </summary>
		public static RPC.RPCTask nd91ComCreateOrder(int goodId,
			long otherId,
			RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("goodId", goodId + string.Empty);
			if (otherId > -1) {
				prams.Add ("otherId", otherId + string.Empty);
			}
			return RPC.request ("pay", "nd91ComCreateOrder", prams, 0, cb);
		}

		/// <summary>
		/// The server method is the generic "checkOrder", not a name with the channel prefix like
		/// the create call above.
		/// </summary>
		public static RPC.RPCTask nd91ComCheckOrder(string orderId,
			RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("orderId", orderId);
			
			return RPC.request ("pay", "checkOrder", prams, 0, cb);
		}

        /// <summary>
        /// Adds "platform" as decimal text after the optional otherId, so this create call sends
        /// two or three keys.
        /// </summary>
        public static RPC.RPCTask wapCreateOrder(int goodId, 
                long otherId,
                int platform,
                RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("goodId", goodId + string.Empty);
            if (otherId > -1) {
                prams.Add ("otherId", otherId + string.Empty);
            }
            prams.Add("platform",platform+string.Empty);
            return RPC.request ("pay", "wapCreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Same create pattern: goodId always, otherId only when not negative, sent to
        /// pay/daChengCreateOrder.
        /// </summary>
        public static RPC.RPCTask daChengCreateOrder(int goodId,
            long otherId,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "daChengCreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Same create pattern, sent to pay/mo9CreateOrder.
        /// </summary>
        public static RPC.RPCTask mo9CreateOrder(int goodId,
            long otherId,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "mo9CreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Same create pattern, sent to pay/duanDaiCreateOrder.
        /// </summary>
        public static RPC.RPCTask duanDaiCreateOrder(int goodId,
            long otherId,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "duanDaiCreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Commit shape shared with the yiZhifu, uc, gfan and xiaomi commits: orderId (null becomes
        /// ""), a long goodId and the optional otherId. No receipt is sent.
        /// </summary>
        public static RPC.RPCTask duanDaiCommitOrder(string orderId , 
                                                     long goodId,
                                                     long otherId,
                                                     RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("orderId", orderId + string.Empty);
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "duanDaiCommitOrder", prams, 0, cb);
        }

        /// <summary>
        /// Same create pattern, sent to pay/yiZhifuCreateOrder.
        /// </summary>
        public static RPC.RPCTask yiZhifuCreateOrder(int goodId,
            long otherId,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "yiZhifuCreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Commit for this channel with the same three-key shape as duanDaiCommitOrder.
        /// </summary>
        public static RPC.RPCTask yiZhifuCommitOrder(string orderId, long goodId, long otherId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("orderId", orderId + string.Empty);
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "yiZhifuCommitOrder", prams, 0, cb);
        }

        /// <summary>
        /// Same create pattern, sent to pay/ucCreateOrder.
        /// </summary>
        public static RPC.RPCTask ucCreateOrder(int goodId,
            long otherId,
            RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "ucCreateOrder", prams, 0, cb);
        }

        /// <summary>
        /// Commit for this channel with the same orderId, goodId and optional otherId keys.
        /// </summary>
        public static RPC.RPCTask ucCommitOrder(string orderId, long goodId, long otherId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("orderId", orderId + string.Empty);
            prams.Add("goodId", goodId + string.Empty);
            if (otherId > -1)
            {
                prams.Add("otherId", otherId + string.Empty);
            }
            return RPC.request("pay", "ucCommitOrder", prams, 0, cb);
        }

		/// <summary>
		/// Same create pattern, sent to pay/gfanCreateOrder.
		/// </summary>
		public static RPC.RPCTask gfanCreateOrder(int goodId,
			long otherId,
			RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			prams.Add("goodId", goodId + string.Empty);
			if (otherId > -1)
			{
				prams.Add("otherId", otherId + string.Empty);
			}
			return RPC.request("pay", "gfanCreateOrder", prams, 0, cb);
		}
		
		/// <summary>
		/// Commit for this channel with the same three-key shape.
		/// </summary>
		public static RPC.RPCTask gfanCommitOrder(string orderId, long goodId, long otherId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			prams.Add("orderId", orderId + string.Empty);
			prams.Add("goodId", goodId + string.Empty);
			if (otherId > -1)
			{
				prams.Add("otherId", otherId + string.Empty);
			}
			return RPC.request("pay", "gfanCommitOrder", prams, 0, cb);
		}

		/// <summary>
		/// Same create pattern, sent to pay/xiaomiCreateOrder.
		/// </summary>
		public static RPC.RPCTask xiaomiCreateOrder(int goodId,
			long otherId,
			RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("goodId", goodId + string.Empty);
			if (otherId > -1)
			{
				prams.Add("otherId", otherId + string.Empty);
			}
			return RPC.request("pay", "xiaomiCreateOrder", prams, 0, cb);
		}
		
		/// <summary>
		/// Commit for this channel with the same three-key shape.
		/// </summary>
		public static RPC.RPCTask xiaomiCommitOrder(string orderId, long goodId, long otherId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string>();
			prams.Add("orderId", orderId + string.Empty);
			prams.Add("goodId", goodId + string.Empty);
			if (otherId > -1)
			{
				prams.Add("otherId", otherId + string.Empty);
			}
			return RPC.request("pay", "xiaomiCommitOrder", prams, 0, cb);
		}

    }
    #region tools
    /////////////////--------------玩具世界相关--------------
    public static class MyToy
    {
        /// <summary>
        /// Passes null as its parameter set, as getUserLevelList does. These two are the only calls
        /// in this class that go to the "toy" service; the rest use "play".
        /// </summary>
        public static RPC.RPCTask getLevelList(RPC.Callback cb)
        {
            return RPC.request("toy", "getLevelList", null, 0, cb);
        }

        public static RPC.RPCTask getUserLevelList(RPC.Callback cb)
        {
            return RPC.request("toy", "getUserLevelList", null, 0, cb);
        }

        /// <summary>
        /// The short argument names lvlType and lvlNum are sent under the full keys levelType and
        /// levelNum. toyId and toyIndex are sent under their own names.
        /// </summary>
        public static RPC.RPCTask sellToy(int toyId, int lvlType, int lvlNum, int toyIndex, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("toyId", toyId + string.Empty);
            prams.Add("toyIndex", toyIndex + string.Empty);
            prams.Add("levelType", lvlType + string.Empty);
            prams.Add("levelNum", lvlNum + string.Empty);
            return RPC.request("play", "sellToy", prams, 0, cb);
        }

        /// <summary>
        /// Sends the same four keys as sellToy; only the server method name, exchangeToy, differs.
        /// </summary>
        public static RPC.RPCTask exchangeToy(int toyId, int lvlType, int lvlNum, int toyIndex, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("toyId", toyId + string.Empty);
            prams.Add("toyIndex", toyIndex + string.Empty);
            prams.Add("levelType", lvlType + string.Empty);
            prams.Add("levelNum", lvlNum + string.Empty);
            return RPC.request("play", "exchangeToy", prams, 0, cb);
        }
        
        /// <summary>
        /// Same four keys again, sent to play/exchangeBigRewardToy.
        /// </summary>
        public static RPC.RPCTask exchangeBigRewardToy(int toyId, int lvlType, int lvlNum, int toyIndex, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("toyId", toyId + string.Empty);
            prams.Add("toyIndex", toyIndex + string.Empty);
            prams.Add("levelType", lvlType + string.Empty);
            prams.Add("levelNum", lvlNum + string.Empty);
            return RPC.request("play", "exchangeBigRewardToy", prams, 0, cb);
        }

        /// <summary>
        /// The argument named id is sent under the key "toyId".
        /// </summary>
        public static RPC.RPCTask getToy(int id, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("toyId", id + string.Empty);
            return RPC.request("play", "getToy", prams, 0, cb);
        }
       
        /// <summary>
        /// Makes the same wire call as Play.unlockBossToy, play/unlockBossToy with levelType and
        /// levelNum.
        /// </summary>
        public static RPC.RPCTask unlockBossToy(int lvlType, int lvlNum, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("levelType", lvlType + string.Empty);
            prams.Add("levelNum", lvlNum + string.Empty);
            return RPC.request("play", "unlockBossToy", prams, 0, cb);
        }

        /// <summary>
        /// Same two level keys, sent to play/unlockAndDropBossToy.
        /// </summary>
        public static RPC.RPCTask unlockAndDropBossToy(int lvlType, int lvlNum, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("levelType", lvlType + string.Empty);
            prams.Add("levelNum", lvlNum + string.Empty);
            return RPC.request("play", "unlockAndDropBossToy", prams, 0, cb);
        }

        /// <summary>
        /// Sends a single goodId, even though the call sits with the toy methods on the "play"
        /// service.
        /// </summary>
        public static RPC.RPCTask shareExchangeReward(int goodId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            return RPC.request("play", "shareExchangeReward", prams, 0, cb);
        }

        /// <summary>
        /// Uses ToString instead of concatenation; for these integer types both give the same
        /// decimal text. rivalId is a long, so values beyond the int range pass through intact.
        /// </summary>
        public static RPC.RPCTask shareCatchedToy(int toyId, int levelType, int levelNum, int levelNo, int fight, long rivalId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("toyId", toyId.ToString());
            prams.Add("levelType", levelType.ToString());
            prams.Add("levelNum", levelNum.ToString());
            prams.Add("levelNo", levelNo.ToString());
            prams.Add("fight", fight.ToString());
            prams.Add("rivalId", rivalId.ToString());
            return RPC.request("play", "shareCatchedToy", prams, 0, cb);
        }
    }
		

	/// <summary>
	/// Account calls: balance and expenses go to the "account" service, while the two SMS
	/// validation-code calls go to "sms".
	/// </summary>
	public static class Account
	{
		/// <summary>
		/// The userId is sent under the key "id".
		/// </summary>
		public static RPC.RPCTask getAccount(long userId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("id", userId + string.Empty);
			return RPC.request ("account", "getAccount", prams, 0, cb);
		}

		/// <summary>
		/// Sends goodId to account/transBalance. Store.transBalance sends the same key to the
		/// "store" service instead.
		/// </summary>
		public static RPC.RPCTask transBalance(long goodId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("goodId", goodId + string.Empty);
			return RPC.request ("account", "transBalance", prams, 0, cb);
		}

        /// <summary>
        /// Only the phone number is sent, as given. validateCode then sends the code on its own,
        /// with no phone number.
        /// </summary>
        public static RPC.RPCTask getValidateCode(string phone, RPC.Callback cb) 
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("phone", phone);
            return RPC.request("sms", "getValidateCode", prams, 0, cb);
        }

        public static RPC.RPCTask validateCode(string code, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("code", code);
            return RPC.request("sms", "validateCode", prams, 0, cb);
        }

        /// <summary>
        /// Sends the long count as decimal text; no other key is sent.
        /// </summary>
        public static RPC.RPCTask getVipCount(long count, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("count", count + string.Empty);
            return RPC.request("account", "getVipCount", prams, 0, cb);
        }

        /// <summary>
        /// money is a long sent as decimal text, and desc goes through unchanged. decreaseExpense
        /// uses the same two keys.
        /// </summary>
        public static RPC.RPCTask addExpense(long money, string desc ,RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("money", money + string.Empty);
            prams.Add("desc" , desc);
            return RPC.request("account", "addExpense", prams, 0, cb);
        }

        public static RPC.RPCTask decreaseExpense(long money, string desc ,RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("money", money + string.Empty);
            prams.Add("desc" , desc);
            return RPC.request("account", "decreaseExpense", prams, 0, cb);
        }
	}
	
	/// <summary>
	/// Gameplay calls to the "play" service: levels and their catching rounds, fights between
	/// players, prize lists and capsules.
	/// </summary>
	public static class Play
	{
		/// <summary>
		/// Sends an empty dictionary, as enterLevelUp does. The level is not passed, unlike
		/// refreshForUserLevel.
		/// </summary>
		public static RPC.RPCTask refreshForUserLevel2(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("play", "refreshForUserLevel2", prams, 0, cb);
		}
		
		public static RPC.RPCTask enterLevelUp(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("play", "enterLevelUp", prams, 0, cb);
		}
		
		/// <summary>
		/// Identifies the level by the pair levelType and levelNum, as most level calls in this
		/// class do.
		/// </summary>
		public static RPC.RPCTask refreshForUserLevel(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("levelType", levelType.ToString());
			prams.Add("levelNum", levelNum.ToString());
			return RPC.request ("play", "refreshForUserLevel", prams, 0, cb);
		}
		
		/// <summary>
		/// Sends the level pair plus catcherLevel and cost, all as decimal text via ToString.
		/// </summary>
		public static RPC.RPCTask payForUserLevel(int levelType, int levelNum, int catcherLevel, int cost, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("levelType", levelType.ToString());
			prams.Add("levelNum", levelNum.ToString());
			prams.Add("catcherLevel", catcherLevel.ToString());
            prams.Add("cost", cost.ToString());
			return RPC.request ("play", "payForUserLevel", prams, 0, cb);
		}
		
		/// <summary>
		/// Sends the long userId under "userId". Other calls in this area use different keys, such
		/// as "id" in Account.getAccount and "peerId" in initFight.
		/// </summary>
		public static RPC.RPCTask getUserFights(long userId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("userId",userId + string.Empty);
			return RPC.request ("play", "getUserFights", prams, 0, cb);
		}
		
		/// <summary>
		/// Sends the opponent as "peerId". The fight calls that follow all key on "fightId"
		/// instead.
		/// </summary>
		public static RPC.RPCTask initFight(long peerId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("peerId",peerId + string.Empty);
			return RPC.request ("play", "initFight", prams, 0, cb);
		}
		
		public static RPC.RPCTask beginFightRound(long fightId,RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("fightId",fightId + string.Empty);
			return RPC.request ("play", "beginFightRound", prams, 0, cb);
		}
		
		/// <summary>
		/// toyId is already a string here, so concatenating it with string.Empty only turns null
		/// into "".
		/// </summary>
		public static RPC.RPCTask endFightRound(long fightId, string toyId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("fightId",fightId + string.Empty);
			prams.Add("toyId",toyId + string.Empty);
			return RPC.request ("play", "endFightRound", prams, 0, cb);
		}
		
		public static RPC.RPCTask pushFight(long fightId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("fightId",fightId + string.Empty);
			return RPC.request ("play", "pushFight", prams, 0, cb);
		}

		public static RPC.RPCTask removeFight(long fightId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("fightId",fightId + string.Empty);
			return RPC.request ("play", "removeFight", prams, 0, cb);
		}




		public static RPC.RPCTask getFight (long fightId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("fightId", fightId + string.Empty);
			return RPC.request ("play", "getFight", prams, 0, cb);
		}
        
		/// <summary>
		/// Sends the level pair to play/enterLevel.
		/// </summary>
		public static RPC.RPCTask enterLevel(int levelType, int levelNum,RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","enterLevel",prams,0,cb);
		}
		
		/// <summary>
		/// Sends an empty dictionary, so no id travels with this call despite its name.
		/// </summary>
		public static RPC.RPCTask enterLevelWithId(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("play", "enterLevelWithId", prams, 0, cb);
		}

		/// <summary>
		/// bool.ToString sends "True" or "False" with a capital first letter, and addToy defaults
		/// to true. The toy ids go as the given string. roundKey is added only when it is not null.
		/// </summary>
		public static RPC.RPCTask catchUserLevelCatchingToy(int levelType, int levelNum, string toyIdString, string roundKey, int index, RPC.Callback cb, bool addToy=true)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			prams.Add("index",index.ToString());
			prams.Add("toyId",toyIdString);
			prams.Add("addToy",addToy.ToString());
			// Leaving roundKey out when it is null means the server receives no key at all, rather
			// than a null value.
			if(roundKey != null){
				prams.Add("roundKey", roundKey);
			}
			return RPC.request("play","catchUserLevelCatchingToy",prams,0,cb);
		}
		/// <summary>
		/// The same catch call without the level pair: only index, toyId, addToy and the optional
		/// roundKey are sent, to the "...Toy2" server method.
		/// </summary>
		public static RPC.RPCTask catchUserLevelCatchingToy2(string toyIdString, string roundKey, int index, RPC.Callback cb, bool addToy=true)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("index",index.ToString());
			prams.Add("toyId",toyIdString);
			prams.Add("addToy",addToy.ToString());
			if(roundKey != null){
				prams.Add("roundKey", roundKey);
			}
			return RPC.request("play","catchUserLevelCatchingToy2",prams,0,cb);
		}

		/// <summary>
		/// Sends the level pair and the optional roundKey, using the same null rule as the catch
		/// call.
		/// </summary>
		public static RPC.RPCTask missUserLevelCatchingToy(int levelType, int levelNum, string roundKey, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			if(roundKey != null){
				prams.Add("roundKey", roundKey);
			}
			return RPC.request("play","missUserLevelCatchingToy",prams,0,cb);
		}

		/// <summary>
		/// Sends the same keys as missUserLevelCatchingToy, including the optional roundKey; only
		/// the server method name, leaveLevel, differs.
		/// </summary>
		public static RPC.RPCTask leaveLevel(int levelType, int levelNum, string roundKey, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			if(roundKey != null){
				prams.Add("roundKey", roundKey);
			}
			return RPC.request("play","leaveLevel",prams,0,cb);
		}

		/// <summary>
		/// Sends only the level pair, to play/unlockLevel.
		/// </summary>
		public static RPC.RPCTask unlockLevel(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","unlockLevel",prams,0,cb);
		}
		
		public static RPC.RPCTask unlockBossToy(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","unlockBossToy",prams,0,cb);
		}

		/// <summary>
		/// Sends rewardType as given alongside the level pair, so a null rewardType is stored as a
		/// null value.
		/// </summary>
		public static RPC.RPCTask finishLevel(int levelType, int levelNum, string rewardType,RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			prams.Add("rewardType",rewardType);
			return RPC.request("play","finishLevel",prams,0,cb);
		}
		
		/// <summary>
		/// Sends an empty dictionary; no level is named.
		/// </summary>
		public static RPC.RPCTask getUserLevel(RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			return RPC.request("play","getUserLevel",prams,0,cb);
		}

		public static RPC.RPCTask getLevelRelativeToys(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","getLevelRelativeToys",prams,0,cb);
		}

		/// <summary>
		/// The server method is "getBigRewardPrizeInfoList", a different name from this C# method.
		/// </summary>
		public static RPC.RPCTask getPrizeInfoList(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","getBigRewardPrizeInfoList",prams,0,cb);
		}

		/// <summary>
		/// Sends the same level pair, this time to a server method with the matching name.
		/// </summary>
		public static RPC.RPCTask getPrizeInfoListCount(int levelType, int levelNum, RPC.Callback cb)
		{
			Dictionary<string,string> prams = new Dictionary<string,string>();
			prams.Add("levelType",levelType.ToString());
			prams.Add("levelNum",levelNum.ToString());
			return RPC.request("play","getPrizeInfoListCount",prams,0,cb);
		}

        /// <summary>
        /// The capsule calls follow: loading and showing send an empty dictionary, while claiming
        /// an award sends only the integer id.
        /// </summary>
        public static RPC.RPCTask loadCapsules(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("play", "loadCapsules", prams, 0, cb);
        }

        public static RPC.RPCTask capsuleAward(int id , RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("id", id.ToString());
            return RPC.request("play", "capsuleAward", prams, 0, cb);
        }

        public static RPC.RPCTask capsuleShowAward(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("play", "capsuleShowAward", prams, 0, cb);
        }
    }
	
	/// <summary>
	/// Profile, contact, password, binding and progress calls to the "user" service.
	/// </summary>
	public static class User
	{
		public static RPC.RPCTask getInfo(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("user", "getInfo", prams, 0, cb);
		}

		/// <summary>
		/// Sends the nickname unchanged under "nickname".
		/// </summary>
		public static RPC.RPCTask changeUserNickname(string nickname, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("nickname", nickname);
			return RPC.request ("user", "changeUserNickname", prams, 0, cb);
		}

        /// <summary>
        /// The callback is optional and defaults to null, so the call can be made without a
        /// callback. The gender is sent as decimal text.
        /// </summary>
        public static RPC.RPCTask changeUserGender(int gender, RPC.Callback cb = null)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("gender", gender.ToString());
            return RPC.request ("user", "changeUserGender", prams, 0, cb);
        }

        public static RPC.RPCTask changeUserArea(string area, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("area", area);
            return RPC.request ("user", "changeUserArea", prams, 0, cb);
        }

        public static RPC.RPCTask getUserDetail(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            return RPC.request ("user", "getUserDetail", prams, 0, cb);
        }

        /// <summary>
        /// Sends the name under "name" to user/changeUserDetailName; the address call below follows
        /// the same one-key form.
        /// </summary>
        public static RPC.RPCTask changeUserDetailName(string name, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("name", name);
            return RPC.request ("user", "changeUserDetailName", prams, 0, cb);
        }

        public static RPC.RPCTask changeUserDetailAddress(string address, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("address", address);
            return RPC.request ("user", "changeUserDetailAddress", prams, 0, cb);
        }

        public static RPC.RPCTask getPhoneNum(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("user", "getPhoneNum", prams, 0, cb);
        }

        /// <summary>
        /// Sends the phone number unchanged under "phone".
        /// </summary>
        public static RPC.RPCTask changePhoneNum(string phone, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("phone", phone);
            return RPC.request("user", "changePhoneNum", prams, 0, cb);
        }

        /// <summary>
        /// Hashes the password with Md5.md5, as doLogin does, so both calls send the password in
        /// the same hashed form under their own keys.
        /// </summary>
        public static RPC.RPCTask changePasswd(string passwd, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add ("passwd", Md5.md5(passwd));
            return RPC.request ("user", "changePasswd", prams, 0, cb);
        }

		/// <summary>
		/// The server method is "getBindingInfo". getBindings2 calls "getBindingInfo2"; neither
		/// sends parameters.
		/// </summary>
		public static RPC.RPCTask getBindings(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("user", "getBindingInfo", prams, 0, cb);
		}

		public static RPC.RPCTask getBindings2(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("user", "getBindingInfo2", prams, 0, cb);
		}

		/// <summary>
		/// Sends the level pair and the two toy ints under "toy1" and "toy2".
		/// Store.commitNewerGuide, by contrast, takes no arguments.
		/// </summary>
		public static RPC.RPCTask commitNewerGuide(int levelType, 
				int levelNum, 
		        int toy1, 
				int toy2, 
		        RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("levelType", levelType.ToString());
			prams.Add("levelNum", levelNum.ToString());
			prams.Add("toy1", toy1.ToString());
			prams.Add("toy2", toy2.ToString());
			return RPC.request ("user", "commitNewerGuide", prams, 0, cb);
		}

		/// <summary>
		/// exp is a long, sent as decimal text via ToString.
		/// </summary>
		public static RPC.RPCTask changeUserExp(long exp, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("exp", exp.ToString());
			return RPC.request ("user", "changeUserExp", prams, 0, cb);
		}

		public static RPC.RPCTask getUserLoginStatistics(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("user", "getUserLoginStatistics", prams, 0, cb);
		}
	}
    /* 消息相关 */
    public class Message
    {
        /// <summary>
        /// start and count are longs here, while loadUserMessage takes ints. The server method is
        /// "loadSysMessage".
        /// </summary>
        public static RPC.RPCTask getSysMessage(long start, long count, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
            return RPC.request ("msg", "loadSysMessage", prams, 0, cb);
        }

        /// <summary>
        /// Both strings are sent as given, so either may be null.
        /// </summary>
        public static RPC.RPCTask feedback(string content, string remark, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("content", content);
            prams.Add("remark", remark);
            return RPC.request ("msg", "feedback", prams, 0, cb);
        }
        
        public static RPC.RPCTask loadUserMessage(int start, int count, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string> ();
            prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
            return RPC.request ("msg", "loadUserMessage", prams, 0, cb);
        }

        /// <summary>
        /// updateRead travels as "True" or "False", the text bool.ToString produces.
        /// </summary>
        public static RPC.RPCTask loadUserNewSysMessage(bool updateRead, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("updateRead", updateRead.ToString());
            return RPC.request("msg", "loadUserNewSysMessage", prams, 0, cb);
        }

        /// <summary>
        /// userId is sent only when the nullable has a value. messageId and updateRead are always
        /// sent, for example "7" and "False".
        /// </summary>
        public static RPC.RPCTask getUserNewSysMessage(long? userId, long messageId, 
            bool updateRead, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            if (userId != null)
            {
                prams.Add("userId", userId.ToString());
            }
            prams.Add("messageId", messageId.ToString());
            prams.Add("updateRead", updateRead.ToString());
            return RPC.request("msg", "getUserNewSysMessage", prams, 0, cb);
        }
    }

    public class Feed
    {
        /// <summary>
        /// Sends an empty dictionary to feed/getGlobalExchangeFeed.
        /// </summary>
        public static RPC.RPCTask getGlobalExchangeFeed(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("feed", "getGlobalExchangeFeed", prams, 0, cb);
        }
    }

    public class Test
    {
        /// <summary>
        /// Both test calls send an empty dictionary to the "test" service and differ only in the
        /// method name.
        /// </summary>
        public static RPC.RPCTask testException(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("test", "testException", prams, 0, cb);
        }

        public static RPC.RPCTask testNetwork(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("test", "testNetwork", prams, 0, cb);
        }
    }

    public class Config
    {
        /// <summary>
        /// loadConfigs sends no parameters. getConfigByName sends only the name, under "name".
        /// </summary>
        public static RPC.RPCTask loadConfigs(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("config", "loadConfigs", prams, 0, cb);
        }

        public static RPC.RPCTask getConfigByName(string name, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("name", name);
            return RPC.request("config", "getConfigByName", prams, 0, cb);
        }
	}
	
	public class SilverBack
	{
		/// <summary>
		/// Both calls go to the "account" service with an empty dictionary; canGetSilverBack and
		/// getSilverBack differ only by method name.
		/// </summary>
		public static RPC.RPCTask canGetSilverBack(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("account", "canGetSilverBack", prams, 0, cb);
		}
		
		public static RPC.RPCTask getSilverBack(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("account", "getSilverBack", prams, 0, cb);
		}
	}
	
	public class Statistic
	{
		/// <summary>
		/// Statistic calls go to the "stat" service. Here the userId is sent explicitly instead of
		/// being implied by the session parameters.
		/// </summary>
		public static RPC.RPCTask onClickFeedback(long userId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("userId", userId.ToString());
			return RPC.request ("stat", "onClickFeedback", prams, 0, cb);
		}
		
		/// <summary>
		/// Sends userId, type and goodId as decimal text.
		/// </summary>
		public static RPC.RPCTask onClickGood(long userId, int type, int goodId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("userId", userId.ToString());
			prams.Add ("type", type.ToString());
            prams.Add ("goodId", goodId.ToString());
			return RPC.request ("stat", "onClickGood", prams, 0, cb);
		}
	}

	public class Top
	{
		/// <summary>
		/// Each Top call sends an empty dictionary to the "top" service and differs only in the
		/// ranking method name.
		/// </summary>
		public static RPC.RPCTask loadPayGoldTop(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("top", "loadPayGoldTop", prams, 0, cb);
		}

		public static RPC.RPCTask loadRewardExchangeTop(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("top", "loadRewardExchangeTop", prams, 0, cb);
		}

		public static RPC.RPCTask loadPkTop(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("top", "loadPkTop", prams, 0, cb);
		}

		public static RPC.RPCTask loadToyTop(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("top", "loadToyTop", prams, 0, cb);
		}
	}

	/*
	 * PK相关接口
	 */
	public class PK
	{
		/// <summary>
		/// Sends type and money as decimal text to pk/playCatcher.
		/// </summary>
		public static RPC.RPCTask playCatcher(int type, int money, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add ("type", type.ToString ());
			prams.Add ("money", money.ToString ());
			return RPC.request ("pk", "playCatcher", prams, 0, cb);
		}

		public static RPC.RPCTask loadCatcher(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("pk", "loadCatcher", prams, 0, cb);
		}

        /// <summary>
        /// The server method is "getPKInfo", without the "User" in this method's name.
        /// </summary>
        public static RPC.RPCTask getUserPKInfo(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("pk", "getPKInfo", prams, 0, cb);
        }

        public static RPC.RPCTask getSysConfig(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("pk", "getSysConfig", prams, 0, cb);
        }
	}

	/*
	 * 周期性奖励
	 */
	public class Award
	{
		/// <summary>
		/// Reward calls to the "award" service; only getAwardToy and exchangeAward send a
		/// parameter.
		/// </summary>
		public static RPC.RPCTask loadAwardCycle(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("award", "loadAwardCycle", prams, 0, cb);
		}

		public static RPC.RPCTask loadAwardToy(RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			return RPC.request ("award", "loadAwardToy", prams, 0, cb);
		}

		/// <summary>
		/// Sends the id under "awardToyId"; exchangeAward uses the same key.
		/// </summary>
		public static RPC.RPCTask getAwardToy(int awardToyId, RPC.Callback cb)
		{
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("awardToyId", awardToyId.ToString());
			return RPC.request ("award", "getAwardToy", prams, 0, cb);
		}

        //用户获取的新手期的玩具数量
        public static RPC.RPCTask loadUserToyMap(RPC.Callback cb)
        {
            // Sends an empty dictionary to award/loadUserToyMap.
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("award", "loadUserToyMap", prams, 0, cb);
        }

		//兑换新手期的奖励
		public static RPC.RPCTask exchangeAward(int awardToyId, RPC.Callback cb)
		{
			// Uses the same "awardToyId" key as getAwardToy, but sends it to the exchangeAward
			// method.
			Dictionary<string, string> prams = new Dictionary<string, string> ();
			prams.Add("awardToyId", awardToyId.ToString());
			return RPC.request ("award", "exchangeAward", prams, 0, cb);
		}
	}

    /*
     * 商店
     */
    public class Store
    {
        /// <summary>
        /// Store calls to the "store" service, overlapping some PropShop and Account names but not
        /// always their wire calls.
        /// </summary>
        public static RPC.RPCTask getStores(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("store", "getStores", prams, 0, cb);
        }

        /// <summary>
        /// Same goodId key as Account.transBalance, but sent to store/transBalance.
        /// </summary>
        public static RPC.RPCTask transBalance(long goodId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            return RPC.request("store", "transBalance", prams, 0, cb);
        }

        /// <summary>
        /// Takes no arguments and sends an empty dictionary, unlike User.commitNewerGuide, which
        /// sends four keys.
        /// </summary>
        public static RPC.RPCTask commitNewerGuide(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("store", "commitNewerGuide", prams, 0, cb);
        }

        public static RPC.RPCTask getShowOffList(int start, int count, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("start", start + string.Empty);
            prams.Add("count", count + string.Empty);
            return RPC.request("store", "getShowOffList", prams, 0, cb);
        }

        /// <summary>
        /// Sends an empty dictionary to store/getLoginAward.
        /// </summary>
        public static RPC.RPCTask getLoginAward(RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            return RPC.request("store", "getLoginAward", prams, 0, cb);
        }

        /// <summary>
        /// Sends a single goodId to store/payAward.
        /// </summary>
        public static RPC.RPCTask payAward(int goodId, RPC.Callback cb)
        {
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("goodId", goodId + string.Empty);
            return RPC.request("store", "payAward", prams, 0, cb);
        }


    }

    public class Third
    {
        /// <summary>
        /// Builds "url/api?k1=v1&amp;k2=v2" from the dictionary and sends the whole string as
        /// RPC.request's first argument, where other calls pass a service name. For example, base
        /// "h", api "x" and {a:1, b:2} give "h/x?a=1&amp;b=2". A null or empty dictionary still
        /// leaves a trailing "?".
        /// </summary>
        public static RPC.RPCTask getThirdInfo(string url, string api, Dictionary<string, string> paramsDic,  RPC.Callback cb)
        {
            StringBuilder sb = new StringBuilder();
            if (paramsDic != null)
            {
                foreach (KeyValuePair<string, string> pair in paramsDic)
                {
                    // An ampersand goes before every pair except the first, so no separator leads
                    // or trails the query.
                    if (sb.Length > 0)
                    {
                        sb.Append("&");
                    }
                    // Keys and values are appended as they are, without UrlEncode, and pairs
                    // follow the dictionary's enumeration order.
                    sb.Append(pair.Key).Append("=").Append(pair.Value);
                }
            }
            url = url + "/" + api + "?" + sb.ToString();
            // The method name is always "thirdUrl", and a fresh empty dictionary is passed because
            // all parameters are already in the URL.
            return RPC.request(url, "thirdUrl", new Dictionary<string, string>(), 0, cb);
        }
    }

    /* 翼支付相关 */
    public class BestPay
    {
        /// <summary>
        /// Uses RPC.request's four-argument form: the url, the content-type text
        /// "application/json", the param string as the body, and the callback. No dictionary or 0
        /// argument is passed.
        /// </summary>
        public static RPC.RPCTask getBestPayOrderInfo(string url, string param, RPC.Callback cb)
        {
            return RPC.request(url, "application/json", param, cb);
        }
    }
    
    #endregion tools
}
