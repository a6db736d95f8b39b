// Part of the game-server stand-in: pay/* — orders for goods bought with money, and the billing services' answers (unpaid unless a test marks the order paid).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Api
	{
		/// <summary>Goods bought with money: 0 diamonds (UC, old UI gold), 5 monthly VIP, 9 App Store diamonds, 10 China Telecom diamonds.</summary>
		static readonly int[] MoneyGoods = { 0, 5, 9, 10 };

		/// <summary>AlipayCreateOrderResult: data.order, the order text the Alipay SDK takes.</summary>
		[Route("pay/alipayCreateOrder")]
		object AlipayCreateOrder(Request r)
		{
			return CreateOrder(r, "alipay", (o, g) => new { order = "out_trade_no=\"" + o.Id + "\"&subject=\"" + g["name"] + "\"&total_fee=\""
				+ ((double)g["price"]).ToString("0.00") + "\"" });
		}

		/// <summary>data.order: the WAP payment page (the billing service's page, pay/wap.jsp).</summary>
		[Route("pay/wapCreateOrder")]
		object WapCreateOrder(Request r)
		{
			return CreateOrder(r, "wap", (o, g) => new { order = r.Server.BaseUrl + "pay/wap.jsp?orderId=" + o.Id });
		}

		[Route("pay/iapCreateOrder")]
		object IapCreateOrder(Request r)
		{
			return CreateOrder(r, "iap", (o, g) => new { orderId = o.Id, iapProductId = (string)JObject.Parse((string)g["config"])["iapProductId"] });
		}

		[Route("pay/yeepayCreateOrder")]
		object YeepayCreateOrder(Request r)
		{
			return CreateOrder(r, "yeepay", (o, g) => new { orderId = o.Id });
		}

		/// <summary>A phone recharge card (cardType, cardNos, cardPasswords, cardAmounts): the order goes to Yeepay, which decides.</summary>
		[Route("pay/yeepayNonBankcardPay")]
		object YeepayNonBankcardPay(Request r)
		{
			return CreateOrder(r, "yeepay-" + r.Str("cardType"), (o, g) => new { orderId = o.Id });
		}

		[Route("pay/nd91ComCreateOrder")]
		object Nd91ComCreateOrder(Request r)
		{
			return CreateOrder(r, "nd91", (o, g) => new { orderId = o.Id });
		}

		[Route("pay/ucCreateOrder")]
		object UcCreateOrder(Request r)
		{
			return CreateOrder(r, "uc", (o, g) => new { orderId = o.Id });
		}

		[Route("pay/xiaomiCreateOrder")]
		object XiaomiCreateOrder(Request r)
		{
			return CreateOrder(r, "xiaomi", (o, g) => new { orderId = o.Id });
		}

		[Route("pay/gfanCreateOrder")]
		object GfanCreateOrder(Request r)
		{
			return CreateOrder(r, "gfan", (o, g) => new { orderId = o.Id });
		}

		/// <summary>SMS billing: the SMS carries the order id; cburl is where the carrier reports.</summary>
		[Route("pay/duanDaiCreateOrder")]
		object DuanDaiCreateOrder(Request r)
		{
			return CreateOrder(r, "duandai", (o, g) => new { orderId = o.Id, cburl = r.Server.ApiUrl + "pay/duanDaiCommitOrder" });
		}

		/// <summary>BestPay: url is the BestPay gateway's order information (bestpay/order), cburl where BestPay reports.</summary>
		[Route("pay/yiZhifuCreateOrder")]
		object YiZhifuCreateOrder(Request r)
		{
			return CreateOrder(r, "yizhifu", (o, g) => new { orderId = o.Id, url = r.Server.BaseUrl + "bestpay/order",
				cburl = r.Server.ApiUrl + "pay/yiZhifuCommitOrder" });
		}

		Reply CreateOrder(Request r, string kind, Func<Order, JObject, object> data)
		{
			JObject g = r.State.Seed.Good(r.Int("goodId"));
			if (g == null || !MoneyGoods.Contains((int)g["type"])) {
				return Fail(-6, "参数错误");
			}
			var o = new Order { Id = r.State.NewOrderId(), UserId = r.User.Id, GoodId = (int)g["id"], Kind = kind, OtherId = r.Long("otherId", -1),
				CreateDate = State.Now() };
			r.State.Orders[o.Id] = o;
			return Ok(data(o, g));
		}

		/// <summary>content: the Alipay SDK's result text (URL-encoded by the client), which carries out_trade_no.</summary>
		[Route("pay/alipayCommitOrder")]
		object AlipayCommitOrder(Request r)
		{
			string content = Uri.UnescapeDataString((r.Str("content") ?? "").Replace('+', ' '));
			Match m = Regex.Match(content, "out_trade_no=\\\\?\"?([0-9A-Za-z]+)");
			return Settle(r, m.Success ? m.Groups[1].Value : content);
		}

		[Route("pay/iapCommitOrder")]
		object IapCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/duanDaiCommitOrder")]
		object DuanDaiCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/yiZhifuCommitOrder")]
		object YiZhifuCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/ucCommitOrder")]
		object UcCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/xiaomiCommitOrder")]
		object XiaomiCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/gfanCommitOrder")]
		object GfanCommitOrder(Request r) { return Settle(r, r.Str("orderId")); }

		[Route("pay/yeepayCheckOrder")]
		object YeepayCheckOrder(Request r) { return Settle(r, r.Str("orderId")); }

		/// <summary>The 91 order check.</summary>
		[Route("pay/checkOrder")]
		object CheckOrder(Request r) { return Settle(r, r.Str("orderId")); }

		/// <summary>
		/// What the billing service says of the player's order: code 0 once it is paid (the good is credited the first time),
		/// else code 1 "unpaid" (YeepayCheckOrderResult: status 1, not 0 "in progress"; cardStatusText the reason).
		/// </summary>
		Reply Settle(Request r, string orderId)
		{
			Order o;
			if (orderId == null || !r.State.Orders.TryGetValue(orderId, out o) || o.UserId != r.User.Id) {
				return Fail(-6, "订单不存在");
			}
			if (!o.Paid) {
				return new Reply { code = 1, msg = "订单未支付", data = new { status = 1, cardStatusText = "订单未支付" } };
			}
			if (!o.Credited) {
				o.Credited = true;
				Account to;
				if (!r.State.Accounts.TryGetValue(o.OtherId, out to)) {
					to = r.User;
				}
				JObject g = r.State.Seed.Good(o.GoodId);
				long good = (long)g["good"];
				if ((int)g["type"] == 5) {
					to.GiveVip((int)good, (int)g["subType"]);
				} else {
					to.Balance0 += to.FirstReward == 0 ? good * 2 : good;   // the first recharge counts double
					to.FirstReward = 1;
				}
				r.User.PaidGold += (long)(double)g["price"];
			}
			return Ok(new { orderId = o.Id });
		}

		/// <summary>The WAP payment page (GET, the billing service's): whether the order is paid.</summary>
		[Route("pay/wap.jsp", Public = true)]
		object WapPage(Request r)
		{
			Order o;
			if (!r.State.Orders.TryGetValue(r.Str("orderId") ?? "", out o)) {
				return Fail(-6, "订单不存在");
			}
			return o.Paid ? Ok(new { orderId = o.Id }) : Fail(1, "订单未支付");
		}

		/// <summary>
		/// The BestPay gateway's order information (a JSON POST of GetBestPayOrder from the client): BestPayResult with the
		/// partner's fields for the BestPay SDK. rcd 0 for an order of this server, else 1.
		/// </summary>
		[Route("bestpay/order", Public = true)]
		object BestPayOrder(Request r)
		{
			JObject req;
			try {
				req = JObject.Parse(r.Body);
			} catch (Exception) {
				return new { rcd = 1, cmd = "get yzf order" };
			}
			Order o;
			string orderId = (string)req["data"]?["mobileOrderId"];
			if (orderId == null || !r.State.Orders.TryGetValue(orderId, out o)) {
				return new { rcd = 1, cmd = (string)req["cmd"] };
			}
			JObject g = r.State.Seed.Good(o.GoodId);
			string amount = (string)req["data"]["txnamount"];
			return new { rcd = 0, cmd = (string)req["cmd"], data = new { partnerId = "clawgame", partnerName = "疯狂娃娃机",
				productNo = (string)req["data"]["productNo"], partnerOrderId = o.Id, orderId = o.Id, txnamount = amount, rating = "1",
				goodsName = (string)g["name"], goodsCount = 1, sig = Md5("clawgame" + o.Id + amount) } };
		}
	}
}
