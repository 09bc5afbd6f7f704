// Stand-in for the game's subscription server (a game's server, plain stand-in): HTTP on 127.0.0.1, in-memory accounts.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SubscriptionServer
{
	/// <summary>
	/// POST Url+"api": BackendController's form (subsData = SubsDataParams JSON, saveData) answered with
	/// ServerResponse JSON, then '|' and the number's save as kept before the call, where there is one
	/// ("transType=1995" for a clear);
	/// SubscriptionClientAPI's form (request = request model JSON, min = the number, saveData) answered with
	/// ResponseModelBase JSON, or {"Error": SubscriptionErrorCode name}. GET Url+"checker": the caller's
	/// country. GET *.png: an image. GET Url: the server's time. The subscription is billed by the telco,
	/// so a number is paid only through Subscribe, which only tests call.
	/// </summary>
	public static class Server
	{
		class Account
		{
			public string code;
			public bool paid, lowLoad, elsewhere;
			public DateTime rewardDay;
			public string save, prize;
		}

		static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		static readonly Random rng = new Random();
		static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		const int DailyGems = 5;
		static HttpListener listener;
		static int port;

		public static string Url { get { return "http://127.0.0.1:" + port + "/"; } }
		/// <summary>How long each answer takes (a slow server).</summary>
		public static TimeSpan Delay = TimeSpan.Zero;
		/// <summary>The country the location checker places this machine in.</summary>
		public static string Location = "Philippines";
		/// <summary>The bulletin posted (an image under Url, or none when null) and its link.</summary>
		public static string BulletinImage = "bulletin.png", BulletinLink = "http://games.example/bulletin";

		/// <summary>Listens on a free loopback port, or on the same one again after Stop.</summary>
		public static void Start()
		{
			if (listener != null)
			{
				return;
			}
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(() => Loop(listener));
		}

		public static void Stop()
		{
			listener?.Close();
			listener = null;
		}

		/// <summary>Test-only: the telco bills the number (lowLoad: its prepaid balance is too low).</summary>
		public static void Subscribe(string min, bool lowLoad = false)
		{
			lock (accounts)
			{
				Account a = Get(min);
				a.paid = true;
				a.lowLoad = lowLoad;
			}
		}

		/// <summary>Test-only: the number has won a real-world prize (its label), offered at its next ask.</summary>
		public static void GivePrize(string min, string label)
		{
			lock (accounts)
			{
				Get(min).prize = label;
			}
		}

		/// <summary>Test-only: another device logs in with the number.</summary>
		public static void LogInElsewhere(string min)
		{
			lock (accounts)
			{
				Get(min).elsewhere = true;
			}
		}

		/// <summary>The last code texted to the number (what its phone shows).</summary>
		public static string CodeSentTo(string min)
		{
			lock (accounts)
			{
				texts.TryGetValue(min, out string code);
				return code;
			}
		}

		/// <summary>The save stored for the number, null when none.</summary>
		public static string SaveOf(string min)
		{
			lock (accounts)
			{
				return accounts.TryGetValue(min, out Account a) ? a.save : null;
			}
		}

		static Account Get(string min)
		{
			if (!accounts.TryGetValue(min, out Account a))
			{
				accounts[min] = a = new Account();
			}
			return a;
		}

		static async Task Loop(HttpListener l)
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(ctx));
			}
		}

		static async Task Serve(HttpListenerContext ctx)
		{
			await Task.Delay(Delay);
			byte[] body;
			try
			{
				body = Answer(ctx.Request);
			}
			catch (Exception e)
			{
				ctx.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			try
			{
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception)
			{
				// The server was stopped while answering.
			}
		}

		static byte[] Answer(HttpListenerRequest request)
		{
			string path = request.Url.AbsolutePath;
			if (path.EndsWith(".png"))
			{
				return png;
			}
			if (request.HttpMethod != "POST")
			{
				return Encoding.UTF8.GetBytes(path.EndsWith("checker") ? Location : DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
			lock (accounts)
			{
				string answer = form["subsData"] != null ? Backend(JObject.Parse(form["subsData"]), form["saveData"]) : Client(JObject.Parse(form["request"]), form["min"] ?? "", form["saveData"]);
				return Encoding.UTF8.GetBytes(answer);
			}
		}

		// BackendController's transactions: 4 send a code, 7 verify, 3 status, 8 release the number (retake
		// control / unsubscribe), 1 mystery box, 1995 clear.
		static string Backend(JObject req, string saveData)
		{
			string min = (string)req["min"] ?? "", type = (string)req["transType"], stat, saveStat = "", gems = "";
			if (type == "1995")
			{
				Clear(min);
				return "transType=1995";
			}
			Account a = Get(min);
			string save = a.save;
			switch (type)
			{
				case "4":
					stat = Text(min, a, (string)req["resend"] == "1") ?? "1";
					break;
				case "7":
					stat = a.code == null || a.code != (string)req["code"] ? "Invalid code" : a.elsewhere ? "Multiple login" : "1";
					if (stat == "1")
					{
						a.code = null;
					}
					break;
				case "3":
					stat = Status(a, saveData, out int reward);
					saveStat = save == null ? "0" : "1";
					gems = reward.ToString();
					break;
				case "8":
					a.elsewhere = false;
					a.code = null;
					stat = "1";
					break;
				case "1":
					stat = a.elsewhere ? "Multiple login" : !a.paid ? "0" : a.lowLoad ? "4" : "1";
					break;
				default:
					stat = "Unknown transaction";
					break;
			}
			string json = JsonConvert.SerializeObject(new { transType = type, subsResStat = stat, saveResStat = saveStat, gemReward = gems });
			return save == null ? json : json + "|" + save;
		}

		// SubscriptionClientAPI's transactions (TransactionTypeCode): 4 code, 3 status, 2 subscribe (the telco
		// then bills; the number stays unpaid until it does), 5 unsubscribe, 10 bulletin, 1 the real-world prize
		// a test gave the number (once), 1995 clear.
		static string Client(JObject req, string min, string saveData)
		{
			int type = (int)req["transType"];
			var answer = new JObject { ["ResponseStatus"] = "1" };
			if (type == 1995)
			{
				Clear(min);
				return answer.ToString(Formatting.None);
			}
			Account a = Get(min);
			switch (type)
			{
				case 4:
					string error = Text(min, a, (bool?)req["resend"] == true);
					if (error != null)
					{
						return new JObject { ["Error"] = error }.ToString(Formatting.None);
					}
					break;
				case 3:
					string save = a.save;
					answer["ResponseStatus"] = Status(a, saveData, out int reward);
					answer["DailyReward"] = reward.ToString();
					answer["SaveStatus"] = save == null ? "0" : "1";
					answer["SaveDataJSON"] = save;
					break;
				case 5:
					a.paid = false;
					break;
				case 1:
					if (a.prize != null)
					{
						answer["Label"] = a.prize;
						answer["ImageUrl"] = Url + "prize.png";
						a.prize = null;
					}
					break;
				case 10:
					if (BulletinImage != null)
					{
						answer["ImageUrl"] = Url + BulletinImage;
						answer["Hyperlink"] = BulletinLink;
					}
					break;
			}
			return answer.ToString(Formatting.None);
		}

		// Texts a code to a served number (a resend repeats the pending one); the error code name otherwise.
		static string Text(string min, Account a, bool resend)
		{
			if (min.Length != 11 || !ulong.TryParse(min, out _))
			{
				return "INVALID_CREDENTIALS";
			}
			if (!min.StartsWith("09"))
			{
				return "TELCO_NOT_SUPPORTED";
			}
			if (!resend || a.code == null)
			{
				a.code = rng.Next(100000, 1000000).ToString();
			}
			texts[min] = a.code;
			Console.WriteLine("[subscription server] SMS to " + min + ": your verification code is " + a.code);
			return null;
		}

		// "Multiple login" while another device holds the number, else 2 not subscribed, 4 low load,
		// 3 subscribed with the day's gems on its first check of the day. The save it carries is kept,
		// but not while another device holds the number.
		static string Status(Account a, string saveData, out int reward)
		{
			reward = 0;
			if (a.elsewhere)
			{
				return "Multiple login";
			}
			if (!string.IsNullOrEmpty(saveData))
			{
				a.save = saveData;
			}
			if (!a.paid)
			{
				return "2";
			}
			if (a.lowLoad)
			{
				return "4";
			}
			if (a.rewardDay != DateTime.Today)
			{
				a.rewardDay = DateTime.Today;
				reward = DailyGems;
			}
			return "3";
		}

		static void Clear(string min)
		{
			if (min == "")
			{
				accounts.Clear();
			}
			else
			{
				accounts.Remove(min);
			}
		}
	}
}
