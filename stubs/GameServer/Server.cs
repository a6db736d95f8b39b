// Part of the game-server stand-in: the HTTP listener on 127.0.0.1, routing to the Api handlers, and Main.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
	public partial class Server
	{
		public int HttpPort;
		public int PkPort;
		public string BaseUrl { get { return "http://127.0.0.1:" + HttpPort + "/"; } }
		public string ApiUrl { get { return BaseUrl + "api/"; } }
		public State State;

		public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

		// the login parameters every sign-in call carries (LoginControl.addLoginParams): left out of the log lines
		static readonly HashSet<string> DeviceParams = new HashSet<string> { "imsi", "mac", "uuid", "imei", "packageName", "version",
			"channel", "location", "latitude", "longitude", "platform", "deviceUserName", "deviceModel", "deviceResolution", "localizedModel",
			"deviceSysName", "sysName", "sysVersion", "publicKey", "loginIP", "deviceAppToken" };

		readonly string mSeedPath;
		readonly Api mApi = new Api();
		readonly Dictionary<string, MethodInfo> mRoutes = new Dictionary<string, MethodInfo>();
		HttpListener mListener;

		partial void StartPk(int port);
		partial void StopPk();

		public Server(string seedPath = null)
		{
			mSeedPath = seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
			foreach (MethodInfo m in typeof(Api).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				Route route = m.GetCustomAttribute<Route>();
				if (route != null) {
					mRoutes.Add(route.Path, m);
				}
			}
		}

		/// <summary>Listens on 127.0.0.1 (port 0: a free one) and loads the seed into a fresh state.</summary>
		public void Start(int httpPort = 0, int pkPort = 0)
		{
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			State = new State(Seed.Load(mSeedPath, BaseUrl));
			mListener = new HttpListener();
			mListener.Prefixes.Add(BaseUrl);
			mListener.Start();
			new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
			StartPk(pkPort);
		}

		public void Stop()
		{
			StopPk();
			if (mListener != null) {
				mListener.Close();
				mListener = null;
			}
		}

		/// <summary>Tests only: the billing service reports the order paid.</summary>
		public void MarkOrderPaid(string orderId)
		{
			lock (State) {
				State.Orders[orderId].Paid = true;
			}
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public static void Main(string[] args)
		{
			int port = 0;
			int i = Array.IndexOf(args, "--port");
			if (i >= 0 && i + 1 < args.Length) {
				port = int.Parse(args[i + 1]);
			}
			var server = new Server();
			server.Start(port);
			Console.WriteLine("[server] " + server.BaseUrl + " (api " + server.ApiUrl + "); Ctrl+C stops");
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object s, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}

		void Listen()
		{
			HttpListener listener = mListener;
			while (true) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Handle(ctx); });
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			try {
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				bool post = ctx.Request.HttpMethod == "POST";
				string route = post && path.StartsWith("api/") ? path.Substring(4) : path;
				MethodInfo m;
				if (mRoutes.TryGetValue(route, out m)) {
					string body = post ? new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd() : ctx.Request.Url.Query.TrimStart('?');
					Call(ctx, route, m, body, !post);
				} else if (!post && ServeFile(ctx, path)) {
					// an image, asset bundle or asset package
				} else {
					Console.WriteLine("[server] 404 " + ctx.Request.HttpMethod + " /" + path);
					ctx.Response.StatusCode = 404;
				}
				ctx.Response.Close();
			} catch (Exception e) {
				Console.WriteLine("[server] error " + ctx.Request.Url + ": " + e.Message);
				ctx.Response.Abort();
			}
		}

		void Call(HttpListenerContext ctx, string route, MethodInfo m, string body, bool decode)
		{
			Dictionary<string, string> form = Request.Parse(body, decode);
			var r = new Request { Server = this, State = State, Form = form, Body = body };
			object reply;
			string json;
			lock (State) {
				Cookie cookie = ctx.Request.Cookies["JSESSIONID"];
				r.User = cookie != null ? State.UserOf(cookie.Value) : null;
				if (r.User == null && !m.GetCustomAttribute<Route>().Public) {
					reply = Api.Fail(4, "请登录");
				} else {
					try {
						reply = m.Invoke(mApi, new object[] { r });
					} catch (TargetInvocationException e) {
						Console.WriteLine("[server] " + route + " failed: " + e.InnerException);
						reply = Api.Fail(-7, "异常错误");
					}
				}
				json = JsonConvert.SerializeObject(reply, JsonSettings);
			}
			string args = string.Join(" ", form.Where(kv => !DeviceParams.Contains(kv.Key)).Select(kv => kv.Key + "=" + kv.Value));
			Reply rr = reply as Reply;
			Console.WriteLine("[server] " + route + (args.Length > 0 ? " " + args : "") + (rr != null ? " -> " + rr.code : ""));
			if (r.NewSession != null) {
				ctx.Response.AppendHeader("Set-Cookie", "JSESSIONID=" + r.NewSession + "; Path=/");
			}
			Write(ctx, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json));
		}

		static void Write(HttpListenerContext ctx, string contentType, byte[] bytes)
		{
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}
	}
}
