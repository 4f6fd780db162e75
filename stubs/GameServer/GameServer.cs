// Stand-in for the game server: listens on 127.0.0.1, decrypts each request with the game's own
// DBCommandBase.decrypt, and answers with the reply envelope that ResponseType reads, encrypted
// the same way. Its state lives in memory, seeded from seed.json, and the requests change it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

public partial class GameServer
{
	// A reply other than success, thrown by a handler.
	public class Failure : Exception
	{
		public readonly int type;

		public Failure(int type, string message) : base(message) { this.type = type; }
	}

	// A request that the game's rules refuse: the game shows the message as it is.
	public const int REFUSED = 100;

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Func<JsonData, JsonData, JsonData>> apis = new Dictionary<string, Func<JsonData, JsonData, JsonData>>();
	readonly List<KeyValuePair<string, JsonData>> received = new List<KeyValuePair<string, JsonData>>();
	readonly System.Random random = new System.Random();
	static readonly byte[] blankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAD0lEQVR4nGP4jwQYiOMAANuQL9FuRbCyAAAAAElFTkSuQmCC");
	Thread serving;

	public readonly JsonData state;

	public GameServer(int port, string seedFile = null)
	{
		state = JsonMapper.ToObject(File.ReadAllText(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		apis["MemberAction/login"] = login;
		apis["MessageAction/sendErrorLog"] = sendErrorLog;
		registerBattles();
		registerMail();
		registerVillage();
		registerMissions();
	}

	public static int settingsPort()
	{
		JsonData settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "settings.json")));
		return new Uri((string)settings["serverURL"]).Port;
	}

	public void start()
	{
		listener.Start();
		serving = new Thread(serve) { IsBackground = true };
		serving.Start();
	}

	public void stop()
	{
		listener.Close();
	}

	// The requests received so far for one API, decrypted, oldest first.
	public List<JsonData> requests(string api)
	{
		lock (state) {
			return received.FindAll(r => r.Key == api).ConvertAll(r => r.Value);
		}
	}

	// Every session ends: the next request of each player is answered RELOGIN.
	public void expireSessions()
	{
		lock (state) {
			foreach (JsonData member in list("members"))
				member["loginHash"] = 0L;
		}
	}

	// The day's data is reset on the server: each logged-in player must reload (SOFT_RESTART).
	public void dailyReset()
	{
		lock (state) {
			foreach (JsonData member in list("members"))
				member["stale"] = true;
		}
	}

	void serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			string api = context.Request.Url.AbsolutePath.Trim('/');
			// 사진 서버: 어떤 .png든 빈 그림
			if (context.Request.HttpMethod == "GET" && api.EndsWith(".png")) {
				context.Response.ContentType = "image/png";
				context.Response.OutputStream.Write(blankPicture, 0, blankPicture.Length);
				context.Response.Close();
				continue;
			}
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			byte[] reply = Encoding.UTF8.GetBytes(answer(api, HttpUtility.ParseQueryString(body)["json"] ?? string.Empty));
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	string answer(string api, string encrypted)
	{
		var envelope = new JsonData();
		lock (state) {
			try {
				JsonData request = JsonMapper.ToObject(DBCommandBase.decrypt(encrypted, true));
				received.Add(new KeyValuePair<string, JsonData>(api, request));
				Func<JsonData, JsonData, JsonData> handler;
				if (!apis.TryGetValue(api, out handler))
					throw new Failure(ResponseType.SYSTEM_ERROR, "Unknown API: " + api);
				JsonData member = api == "MemberAction/login" ? null : session(request);
				envelope["type"] = ResponseType.SUCCESS;
				envelope["message"] = string.Empty;
				envelope["data"] = handler(member, request) ?? emptyObject();
			} catch (Failure f) {
				envelope["type"] = f.type;
				envelope["message"] = f.Message;
			} catch (Exception e) {
				envelope["type"] = ResponseType.SYSTEM_ERROR;
				envelope["message"] = e.GetType().Name + ": " + e.Message;
			}
		}
		return DBCommandBase.encrypt(envelope.ToJson());
	}

	// The member whose id and login hash the request carries.
	JsonData session(JsonData request)
	{
		JsonData member = findMember(JsonToValue.Long(request["member"], "id", -1));
		long hash;
		if (member == null || !long.TryParse(JsonToValue.String(request["member"], "loginHash", "0"), out hash) || hash == 0 || JsonToValue.Long(member, "loginHash", 0) != hash)
			throw new Failure(ResponseType.RELOGIN, "Session expired");
		if (JsonToValue.Bool(member, "stale", false))
			throw new Failure(ResponseType.SOFT_RESTART, "Data reset");
		return member;
	}

	static JsonData emptyObject()
	{
		var empty = new JsonData();
		empty.SetJsonType(JsonType.Object);
		return empty;
	}

	JsonData list(string key)
	{
		if (!state.ContainsKey(key) || state[key] == null || !state[key].IsArray)
			state[key] = array();
		return state[key];
	}

	static JsonData copy(JsonData json)
	{
		return JsonMapper.ToObject(json.ToJson());
	}

	static JsonData array()
	{
		var empty = new JsonData();
		empty.SetJsonType(JsonType.Array);
		return empty;
	}

	static int num(JsonData json, string key)
	{
		return JsonToValue.Int(json, key, 0);
	}

	static void add(JsonData json, string key, int delta)
	{
		json[key] = num(json, key) + delta;
	}

	// Takes the cost from a counter, or refuses when there is not enough.
	static void spend(JsonData json, string key, int cost)
	{
		if (num(json, key) < cost)
			throw new Failure(REFUSED, "Not enough " + key);
		add(json, key, -cost);
	}

	JsonData findMember(long id)
	{
		foreach (JsonData member in list("members"))
			if (JsonToValue.Long(member, "id", -2) == id)
				return member;
		return null;
	}

	// A known device logs its member in; a new device gets a new member made from the template.
	JsonData login(JsonData none, JsonData request)
	{
		string device = JsonToValue.String(request, "deviceId", string.Empty);
		if (device == string.Empty)
			throw new Failure(ResponseType.NOT_ALLOWED, "No device id");
		JsonData member = null;
		foreach (JsonData m in list("members"))
			if (JsonToValue.String(m, "deviceId", null) == device)
				member = m;
		if (member == null) {
			member = copy(state["newMember"]);
			long id = JsonToValue.Long(state, "nextMemberId", 1);
			state["nextMemberId"] = id + 1;
			member["id"] = id;
			member["deviceId"] = device;
			member["userInfo"]["showId"] = (int)(id + JsonToValue.Long(state, "showIdOffset", 0));
			member["tribal"]["memberId"] = id;
			list("members").Add(member);
			// The template's past attacks on the new player become its defence logs.
			foreach (JsonData attack in member["attacks"]) {
				JsonData entry = copy(attack);
				entry["attackerId"] = byShowId(num(attack, "attackerShowId"))["id"];
				entry["defenderId"] = id;
				list("logs").Add(entry);
			}
			// The template's mail becomes the new player's; a gift's items wait under its message id.
			foreach (JsonData mail in member["messages"]) {
				JsonData message = deliver(member, num(mail, "type"), num(mail, "senderShowId"), (string)mail["message"]);
				if (mail.ContainsKey("gift")) {
					var gift = new JsonData();
					gift["messageId"] = message["id"];
					gift["to"] = id;
					gift["items"] = mail["gift"];
					list("gifts").Add(gift);
				}
			}
		}
		member["loginHash"] = (long)random.Next(1, int.MaxValue) * 1000 + random.Next(1000);
		member["stale"] = false;
		matchCandidates(member);

		var data = new JsonData();
		data["id"] = member["id"];
		data["loginHash"] = member["loginHash"];
		data["userInfo"] = member["userInfo"];
		data["settings"] = state["settings"];
		data["tribal"] = member["tribal"];
		data["friendList"] = friendList(member);
		data["missions"] = member["missions"];
		data["cutscenes"] = state["cutscenes"];
		if (member.Contains("bandSummary"))
			data["bandSummary"] = member["bandSummary"];
		return data;
	}

	JsonData sendErrorLog(JsonData member, JsonData request)
	{
		var log = new JsonData();
		log["memberId"] = member["id"];
		log["errorMsg"] = request["errorMsg"];
		list("errorLogs").Add(log);
		return null;
	}
}
