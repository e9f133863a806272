// Stand-in for the game's HTTP server: a small HTTP server bound to 127.0.0.1 that answers the client's API calls
// (src/WebAPI.cs) in the envelope WebAPI.Recv reads. It reads each request through the client's own AES (Gene.GeneAes
// with the keys WebAPI uses), keeps the users it creates in memory, and gives the other answers from data/*.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer : IDisposable
	{
		/// <summary>
		/// The port resources/APIServerURL.txt points at.
		/// </summary>
		public const int DefaultPort = 18080;

		/// <summary>
		/// The key WebAPI starts from and sends login requests under (src/WebAPI.cs common_key_org).
		/// It is a placeholder there, so the same placeholder is used here.
		/// </summary>
		public const string CommonKeyOrg = "YOUR_COMMON_KEY";

		// Codes of WebAPIStatus.CODE answered here.
		const int Ok = 0;
		const int BadRequest = 100;
		const int InvalidApi = 102;
		const int PortalError = 120;
		const int RequiredLogin = 202;
		const int InvalidPassCode = 205;
		const int UnknownUser = 210;
		const int CampaignCodeMistake = 750;
		const int FriendCodeMistake = 760;
		const int FriendCodeUsed = 761;
		const int PaymentError = 850;
		const int PaymentFinished = 851;
		const int PaymentChargeLimit = 852;
		const int UndefinedError = 999;

		static readonly Dictionary<int, string> messages = new Dictionary<int, string>
		{
			{ Ok, "ok" },
			{ BadRequest, "bad request" },
			{ InvalidApi, "unknown api" },
			{ PortalError, "portal login refused" },
			{ RequiredLogin, "login required" },
			{ InvalidPassCode, "invalid pass code" },
			{ UnknownUser, "unknown user" },
			{ CampaignCodeMistake, "unknown code" },
			{ FriendCodeMistake, "unknown friend code" },
			{ FriendCodeUsed, "friend code already entered" },
			{ PaymentError, "not paid" },
			{ PaymentFinished, "already reported" },
			{ PaymentChargeLimit, "payment is not available" },
			{ UndefinedError, "server error" },
			{ InvalidData, "invalid data" },
			{ InvalidOperation, "invalid operation" },
			{ UnknownUserPresent, "unknown present" },
			{ PyramidLevelLimit, "pyramid level limit" },
			{ UnknownOrdeal, "unknown ordeal" },
			{ NotConditionOrdeal, "ordeal not reached" },
			{ UnknownAchievement, "unknown achievement" },
			{ NotConditionAchievement, "achievement not reached" },
			{ UnknownPyramidEpisode, "unknown pyramid episode" },
			{ CampaignCodeUsed, "code already used" },
			{ ShortageDokuro, "not enough skulls" },
			{ ShortageDokuroGold, "not enough skull gold" },
			{ ShortageTicket, "not enough items" },
		};

		/// <summary>
		/// The asset bundle folder resources/AssetBundleDirectoryURL.txt names (AssetBundle/PLATFORM).
		/// </summary>
		public const string AssetBundlePath = "/AssetBundle/";

		/// <summary>
		/// The terms of use the title asks to accept (resources/UrlList.csv, row 200): data/user_policy.json.
		/// </summary>
		public const string UserPolicyPath = "/UserPolicy.txt";

		// Paths answered without a session.
		static readonly string[] openPaths = { "/master/", "/announce/" };

		readonly object sync = new object();
		readonly List<ServerUser> users = new List<ServerUser>();
		readonly List<string> commonKeys = new List<string>();
		readonly Dictionary<string, string> dataCache = new Dictionary<string, string>();
		readonly Random random = new Random();
		HttpListener listener;
		int skuCount;

		public GameServer(int port = DefaultPort)
		{
			Port = port;
			Version = (string)Data("server")["version"];
		}

		public int Port { get; }

		/// <summary>
		/// The server root the client's APIServerURL names, e.g. http://127.0.0.1:18080.
		/// </summary>
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		/// <summary>
		/// The "version" of every answer (data/server.json). The client asks for an update when
		/// it is newer than its own; an empty one is not checked.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Billing stand-in: false (the default) answers every payment as unpaid.
		/// Only a test's own call sets it.
		/// </summary>
		public bool PaymentAllowed { get; set; }

		/// <summary>
		/// Asset bundle stand-in: the next this many bundle requests fail (answered 404), as a
		/// broken download would. 0 (the default) serves them all; only a test's own call sets it.
		/// </summary>
		public int BundleFailures { get; set; }

		/// <summary>
		/// The user with this unique name, or null.
		/// </summary>
		public ServerUser FindUser(string user_unique_name)
		{
			lock (sync)
			{
				return users.FirstOrDefault(u => u.user_unique_name == user_unique_name);
			}
		}

		public void Start()
		{
			if (listener != null)
				return;
			var l = new HttpListener();
			l.Prefixes.Add(Url + "/");
			l.Start();
			listener = l;
			Task.Run(() => Serve(l));
		}

		public void Stop()
		{
			var l = listener;
			listener = null;
			if (l != null)
				l.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		async Task Serve(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync();
				}
				catch (Exception) when (!l.IsListening)
				{
					// Stopped.
					break;
				}
				var c = context;
				_ = Task.Run(() => Respond(c));
			}
		}

		void Respond(HttpListenerContext context)
		{
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string path = context.Request.Url.AbsolutePath;
			byte[] answer;
			if (path.StartsWith(AssetBundlePath))
			{
				// The asset bundle folder: its table and the bundles it lists (AssetBundleFiles; no art is held here).
				answer = path.EndsWith("/AssetBundleTable.txt") ? Encoding.UTF8.GetBytes(AssetBundleFiles.Table(LoadData("asset_bundle_table")))
					: AssetBundleFiles.Make(LoadData("asset_bundle_table"), path.Substring(path.LastIndexOf('/') + 1));
				lock (sync)
				{
					if (BundleFailures > 0 && !path.EndsWith("/AssetBundleTable.txt"))
					{
						BundleFailures--;
						answer = null;
					}
				}
				if (answer == null)
				{
					context.Response.StatusCode = 404;
					context.Response.Close();
					return;
				}
			}
			else if (path == UserPolicyPath)
			{
				answer = Encoding.UTF8.GetBytes((string)Data("user_policy")["text"]);
			}
			else
			{
				answer = Encoding.UTF8.GetBytes(Handle(path, body));
			}
			context.Response.StatusCode = 200;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}

		/// <summary>
		/// Answers one call: path is the API (e.g. /user/info), body what the client posted
		/// (its URL-encoded parameters, AES-encrypted). Returns the envelope JSON.
		/// </summary>
		public string Handle(string path, string body)
		{
			DateTime started = DateTime.Now;
			int code;
			JToken data = null;
			Dictionary<string, string> param;
			if (!ReadRequest(body, out param))
			{
				code = BadRequest;
			}
			else
			{
				try
				{
					lock (sync)
					{
						code = Dispatch(path.ToLowerInvariant(), param, out data);
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[GameServer] {0} failed: {1}", path, e);
					code = UndefinedError;
					data = null;
				}
			}
			if (code != Ok)
				data = null;
			Console.WriteLine("[GameServer] {0} -> {1}", path, code);

			DateTime now = DateTime.Now;
			var envelope = new JObject
			{
				["version"] = Version,
				["api"] = path,
				["result"] = code == Ok ? "ok" : "error",
				["code"] = code,
				["message"] = messages[code],
				["datetime"] = now.ToString("yyyy-MM-dd HH:mm:ss"),
				["unixtime"] = (int)new DateTimeOffset(now).ToUnixTimeSeconds(),
				["cost"] = (int)(now - started).TotalSeconds,
				["data"] = data == null ? string.Empty : data.ToString(Formatting.None),
			};
			return envelope.ToString(Formatting.None);
		}

		//------------------------------------------------------------------
		// Reading requests

		/// <summary>
		/// Decrypts the body with the key it was sent under (the placeholder key before login, a
		/// user's common key after) and reads its key=value pairs. False when no key reads it.
		/// </summary>
		bool ReadRequest(string body, out Dictionary<string, string> param)
		{
			param = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(body))
				return true;

			var keys = new List<string> { CommonKeyOrg };
			lock (sync)
			{
				// A client object keeps the key it was built with, so every key handed out stays valid.
				keys.AddRange(commonKeys);
			}
			foreach (var key in keys)
			{
				string plain;
				try
				{
					var aes = new Gene.GeneAes();
					aes.SetKey(key);
					plain = aes.Decrypt(body);
				}
				catch (CryptographicException)
				{
					// Not sent under this key.
					continue;
				}
				catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
				{
					// Not Base64 of an IV and a ciphertext.
					return false;
				}
				// The client sends URL-encoded text, which is plain ASCII.
				if (plain.Any(ch => ch < 0x20 || ch > 0x7e))
					continue;
				foreach (var pair in plain.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					string name = eq < 0 ? pair : pair.Substring(0, eq);
					string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
					param[Uri.UnescapeDataString(name)] = Uri.UnescapeDataString(value);
				}
				return true;
			}
			return false;
		}

		static string Param(Dictionary<string, string> param, string name)
		{
			string value;
			return param.TryGetValue(name, out value) ? value : string.Empty;
		}

		//------------------------------------------------------------------
		// Answers

		int Dispatch(string api, Dictionary<string, string> p, out JToken data)
		{
			data = null;
			switch (api)
			{
			case "/user/create/android":
			case "/user/create/ios":
				return UserCreate(p, out data);
			case "/user/login/android":
			case "/user/login/ios":
				return UserLogin(users.FirstOrDefault(u => u.uuid.Length > 0 && u.uuid == Param(p, "uuid") && u.user_unique_name == Param(p, "user_unique_name")), out data);
			case "/debug/user/create":
				return UserLogin(NewUser(string.Empty, Param(p, "user_name")), out data);
			case "/debug/user/login/unique_name":
				return UserLogin(FindUser(Param(p, "user_unique_name")), out data);
			case "/user/login/dmm":
				return UserLoginDmm(p, out data);
			}

			if (api == "/text/message")
			{
				// Messages by type (data/text_message.json); a type not there gets the default one.
				var texts = Data("text_message");
				data = texts[Param(p, "type")] ?? texts["default"];
				return Ok;
			}
			string key = Param(p, "key");
			ServerUser user = users.FirstOrDefault(u => u.session_key.Length > 0 && u.session_key == key);
			if (api == "/master/article" && DataAnswer(api, out data) == Ok)
			{
				// Each article's purchase count is that of the session's user (none without a session).
				foreach (var article in data["master_article_list"])
					article["purchase_num"] = user == null ? 0 : user.payment_list.Count(b => (int)b["charge_article_id"] == (int)article["charge_article_id"]);
				return Ok;
			}
			if (openPaths.Any(o => api.StartsWith(o)))
				return DataAnswer(api, out data);

			if (user == null)
				return RequiredLogin;

			switch (api)
			{
			case "/user/session/refresh":
				user.session_key = NewToken(32, "0123456789abcdef");
				data = new JObject { ["key"] = user.session_key };
				return Ok;
			case "/user/info":
				data = user.info;
				return Ok;
			case "/home/info":
				data = Data("home_info");
				data["tutorial_no"] = user.tutorial_no;
				data["present_num"] = Rows(user, "present_list").Count;
				return Ok;
			case "/tutorial/get":
				data = new JObject { ["tutorial_no"] = user.tutorial_no };
				return Ok;
			case "/execute/tutorial/save":
				{
					int no;
					if (!int.TryParse(Param(p, "tutorial_no"), out no))
						return BadRequest;
					user.tutorial_no = no;
					data = new JObject();
					return Ok;
				}
			case "/passcode/get":
			case "/passcode/get2":
				// As long as the client's input dialog takes it: 12 characters, 15 for the second version; upper case.
				if (string.IsNullOrEmpty(user.pass_code))
					user.pass_code = UniqueToken(u => u.pass_code, api == "/passcode/get2" ? 15 : 12, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ");
				data = new JObject { ["pass_code"] = user.pass_code };
				return Ok;
			case "/passcode/put":
			case "/passcode/put2":
				return PasscodePut(user, p, api == "/passcode/put2", out data);
			case "/friend/code/get":
				if (string.IsNullOrEmpty(user.friendcode))
					user.friendcode = UniqueToken(u => u.friendcode, 15, "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
				data = new JObject { ["friendcode"] = user.friendcode };
				return Ok;
			case "/friend/code/put":
				{
					string code = Param(p, "friendcode");
					if (user.friendcode_entered)
						return FriendCodeUsed;
					if (code.Length == 0 || code == user.friendcode || !users.Any(u => u.friendcode == code))
						return FriendCodeMistake;
					user.friendcode_entered = true;
					// The friend code's presents go into the box.
					AddPresents(user, Data("friend_code_put")["present_list"]);
					data = new JObject { ["present_num"] = Rows(user, "present_list").Count };
					return Ok;
				}
			case "/execute/campaign/code":
				{
					string campaign_code = Param(p, "campaign_code");
					var answer = Data("execute_campaign_code")["codes"][campaign_code];
					if (answer == null)
						return CampaignCodeMistake;
					// A code is used once a user; its presents go into the box.
					if (user.lists["campaign_codes"] == null)
						user.lists["campaign_codes"] = new JArray();
					var used = (JArray)user.lists["campaign_codes"];
					if (used.Any(c => (string)c == campaign_code))
						return CampaignCodeUsed;
					used.Add(campaign_code);
					AddPresents(user, answer["present_list"]);
					answer["present_count"] = ((JArray)answer["present_list"]).Count;
					answer["present_num"] = Rows(user, "present_list").Count;
					data = answer;
					return Ok;
				}
			case "/payment/android/reserve":
				return PaymentReserve(user, Param(p, "charge_article_item_id"), out data);
			case "/payment/dmm/reserve":
				return PaymentReserve(user, Param(p, "charge_article_id"), out data);
			case "/payment/android/execute":
				return PaymentExecute(user, Param(p, "status"), Param(p, "charge_article_item_id"), null, Param(p, "receipt"), out data);
			case "/payment/dmm/execute":
				return PaymentExecute(user, Param(p, "status"), null, Param(p, "sku_id"), Param(p, "payment_id"), out data);
			case "/payment/history":
				data = new JObject
				{
					["total"] = user.payment_list.Count,
					["count"] = user.payment_list.Count,
					["payment_list"] = user.payment_list,
				};
				return Ok;
			}
			int listed;
			if (UserListCall(user, api, p, out data, out listed))
				return listed;
			if (HomeCall(user, api, p, out data, out listed))
				return listed;
			if (QuestCall(user, api, p, out data, out listed))
				return listed;
			return DataAnswer(api, out data);
		}

		int UserCreate(Dictionary<string, string> p, out JToken data)
		{
			data = null;
			string uuid = Param(p, "uuid");
			if (uuid.Length == 0)
				return BadRequest;
			var user = NewUser(uuid, null);
			data = new JObject { ["user_unique_name"] = user.user_unique_name };
			return Ok;
		}

		/// <summary>
		/// A portal login: the portal's user id (dmm_id, or user_id as the older call sends it) and
		/// its one-time key. There is no portal here to ask about the key, so any key given is
		/// taken; the user of that portal id is found, or made on its first login.
		/// </summary>
		int UserLoginDmm(Dictionary<string, string> p, out JToken data)
		{
			data = null;
			string dmm_id = Param(p, "dmm_id");
			if (dmm_id.Length == 0)
				dmm_id = Param(p, "user_id");
			if (dmm_id.Length == 0 || Param(p, "onetime_key").Length == 0)
				return PortalError;
			var user = users.FirstOrDefault(u => u.dmm_id == dmm_id);
			if (user == null)
			{
				user = NewUser(string.Empty, null);
				user.dmm_id = dmm_id;
			}
			return UserLogin(user, out data);
		}

		ServerUser NewUser(string uuid, string user_name)
		{
			var info = (JObject)Data("user_info");
			var user = new ServerUser();
			user.uuid = uuid;
			// 8 upper-case characters, as the transfer dialog takes it.
			user.user_unique_name = UniqueToken(u => u.user_unique_name, 8, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ");
			user.user_name = string.IsNullOrEmpty(user_name) ? (string)info["user_name"] : user_name;
			user.tutorial_no = (int)Data("server")["new_user_tutorial_no"];
			info["user_name"] = user.user_name;
			info["user_unique_name"] = user.user_unique_name;
			user.info = info;
			users.Add(user);
			return user;
		}

		int UserLogin(ServerUser user, out JToken data)
		{
			data = null;
			if (user == null)
				return UnknownUser;
			user.session_key = NewToken(32, "0123456789abcdef");
			user.common_key = NewToken(16, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz");
			commonKeys.Add(user.common_key);
			data = new JObject
			{
				["key"] = user.session_key,
				["common_key"] = user.common_key,
				["user_name"] = user.user_name,
				["is_gacha"] = user.is_gacha,
				["tutorial_no"] = user.tutorial_no,
			};
			return Ok;
		}

		/// <summary>
		/// Account transfer: the account holding the pass code moves to the device of the caller.
		/// </summary>
		int PasscodePut(ServerUser user, Dictionary<string, string> p, bool byName, out JToken data)
		{
			data = null;
			string code = Param(p, "pass_code");
			var target = users.FirstOrDefault(u => u != user && !string.IsNullOrEmpty(u.pass_code) && u.pass_code == code
				&& (!byName || u.user_unique_name == Param(p, "user_unique_name")));
			if (target == null)
				return InvalidPassCode;
			target.uuid = user.uuid;
			target.pass_code = null;
			target.session_key = string.Empty;
			data = new JObject { ["user_unique_name"] = target.user_unique_name };
			return Ok;
		}

		int PaymentReserve(ServerUser user, string article, out JToken data)
		{
			data = null;
			if (!PaymentAllowed)
				return PaymentChargeLimit;
			if (article.Length == 0)
				return BadRequest;
			string sku = "sku" + (++skuCount);
			user.reservations[sku] = article;
			data = new JObject { ["sku_id"] = sku };
			return Ok;
		}

		/// <summary>
		/// status 1 reports a cancel. Otherwise the purchase is recorded when payment is allowed,
		/// a reservation matches and the receipt (or payment id) was not reported before.
		/// </summary>
		int PaymentExecute(ServerUser user, string status, string article, string sku, string receipt, out JToken data)
		{
			data = null;
			JProperty reservation = user.reservations.Properties()
				.FirstOrDefault(r => sku != null ? r.Name == sku : (string)r.Value == article);
			if (status == "1")
			{
				if (reservation != null)
					reservation.Remove();
				data = new JObject { ["is_gacha"] = user.is_gacha };
				return Ok;
			}
			if (!PaymentAllowed || receipt.Length == 0)
				return PaymentError;
			if (users.Any(u => u.receipts.Contains(receipt)))
				return PaymentFinished;
			if (reservation == null)
				return PaymentError;
			reservation.Remove();

			string reserved = (string)reservation.Value;
			var master = Data("master_article")["master_article_list"]
				.FirstOrDefault(a => (string)a["charge_article_item_id"] == reserved || (string)a["charge_article_id"] == reserved);
			user.payment_list.Add(new JObject
			{
				["charge_article_id"] = master == null ? 0 : (int)master["charge_article_id"],
				["charge_num"] = 1,
				["portal_point"] = master == null ? 0 : (int)master["portal_point"],
				["updated_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
			});
			user.receipts.Add(receipt);
			data = new JObject { ["is_gacha"] = user.is_gacha };
			return Ok;
		}

		/// <summary>
		/// The plain answer kept in data/ for this path (/a/b -> data/a_b.json).
		/// </summary>
		int DataAnswer(string api, out JToken data)
		{
			data = null;
			string name = api.Trim('/').Replace('/', '_');
			if (name.Length == 0 || LoadData(name) == null)
				return InvalidApi;
			data = Data(name);
			return Ok;
		}

		/// <summary>
		/// A fresh copy of data/NAME.json.
		/// </summary>
		JToken Data(string name)
		{
			string text = LoadData(name);
			if (text == null)
				throw new FileNotFoundException("data/" + name + ".json is missing");
			return JToken.Parse(text);
		}

		string LoadData(string name)
		{
			string text;
			lock (dataCache)
			{
				if (dataCache.TryGetValue(name, out text))
					return text;
				using (var stream = typeof(GameServer).Assembly.GetManifestResourceStream("data/" + name + ".json"))
				{
					if (stream != null)
					{
						using (var reader = new StreamReader(stream, Encoding.UTF8))
						{
							text = reader.ReadToEnd();
						}
					}
				}
				dataCache[name] = text;
				return text;
			}
		}

		string NewToken(int length, string chars)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < length; i++)
				sb.Append(chars[random.Next(chars.Length)]);
			return sb.ToString();
		}

		string UniqueToken(Func<ServerUser, string> field, int length, string chars)
		{
			string token;
			do
			{
				token = NewToken(length, chars);
			}
			while (users.Any(u => field(u) == token));
			return token;
		}
	}
}
