// Stand-in for the game's R2 server: a small HTTP server on 127.0.0.1 (System.Net.HttpListener),
// started in-process by the host or a test. Bodies are JSON, read and written with MiniJSON.
//
// Start() returns the base URL, "http://127.0.0.1:PORT/". Routes under it:
//   POST payments  {"type":"android_market","data":{"content":s,"signature":s},"currency":s,
//                   "amount":n,"cost_currency":s,"cost":n}
//                  -> 200 {"verified":bool}; false unless a test set R2Server.VerifyPayments and
//                  content and signature are both there. 400 {"error":s} on a bad body (data,
//                  cost or cost_currency missing).
//   POST players   {"name":s} -> 200 {"token":s,"name":s}: registers a player, new token each time.
//   GET  players/TOKEN/regions -> 200 {"regions":[regionId,...]}: regions where the player has a score.
//   POST players/TOKEN/inventory/purchase {"item":s,"amount":n,...} -> 200 {"balances":{...}}
//                  adds amount (0 just reads) to the item; other fields (currency, price) are
//                  ignored. The balances always hold the item named, 0 if never bought.
//   POST players/TOKEN/inventory/consume {"item":s,"amount":n} -> 200 {"balances":{...}}, or
//                  409 {"error":"insufficient balance","balances":{...}} and no change.
//   GET  leaderboards/REGION[?player=TOKEN][&limit=N]
//                  -> 200 {"id":REGION,"scores":[entry,...],"player":entry or null}
//                  entry = {"rank":n,"token":s,"name":s,"score":n[,"lng":n,"lat":n]}, best first;
//                  "player" is that player's entry (even outside the limit). Regions are flat ids:
//                  a score counts only in the region it was submitted to (SubmitScore). A player
//                  keeps their best score per region.
//   GET or POST updates -> 200 the oldest grant queued by QueueUpdate (handed out once), else {}.
//                  The body (the device's report) is kept for LastReport.
// Unknown routes answer 404 {"error":s}. Tokens need not be registered for inventory or scores.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class R2Server
{
	/// <summary>Only a test's own call sets this; payment checks then pass.</summary>
	public static volatile bool VerifyPayments = false;

	/// <summary>Only a test's own call sets this: the player's regions answer this many milliseconds late, as over a slow network.</summary>
	public static volatile int RegionsDelay = 0;

	static readonly object g_lock = new object();
	static HttpListener g_listener = null;
	static string g_baseUrl = null;
	static Dictionary<string, string> g_names = new Dictionary<string, string>();
	static Dictionary<string, Dictionary<string, double>> g_balances = new Dictionary<string, Dictionary<string, double>>();
	static Dictionary<string, Dictionary<string, Hashtable>> g_scores = new Dictionary<string, Dictionary<string, Hashtable>>();
	static Queue<Hashtable> g_updates = new Queue<Hashtable>();
	static Hashtable g_lastReport = null;

	/// <summary>Starts on a free loopback port (once) and returns the base URL, ending in '/'.</summary>
	public static string Start()
	{
		lock (g_lock)
		{
			for (int attempt = 0; g_listener == null; ++attempt)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				string url = "http://127.0.0.1:" + port + "/";
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add(url);
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					if (attempt >= 10)
					{
						throw;
					}
					continue;
				}
				g_listener = listener;
				g_baseUrl = url;
				Task.Run(() => Serve(listener));
			}
			return g_baseUrl;
		}
	}

	/// <summary>Stops listening and forgets every player, balance, score and queued update.</summary>
	public static void Stop()
	{
		lock (g_lock)
		{
			if (g_listener != null)
			{
				g_listener.Close();
			}
			g_listener = null;
			g_baseUrl = null;
			VerifyPayments = false;
			RegionsDelay = 0;
			g_names.Clear();
			g_balances.Clear();
			g_scores.Clear();
			g_updates.Clear();
			g_lastReport = null;
		}
	}

	public static string RegisterPlayer(string name)
	{
		lock (g_lock)
		{
			string token = Guid.NewGuid().ToString("N");
			g_names[token] = name;
			return token;
		}
	}

	/// <summary>A player's score in a region; lng and lat are NaN for a score with no place.</summary>
	public static void SubmitScore(int regionId, string playerToken, long score, float lng, float lat)
	{
		AddScore(regionId.ToString(), playerToken, score, lng, lat);
	}

	/// <summary>Queues a grant such as {"gold": 50} for the next updates request.</summary>
	public static void QueueUpdate(Hashtable grant)
	{
		lock (g_lock)
		{
			g_updates.Enqueue(grant);
		}
	}

	/// <summary>The body of the last updates request, null before one.</summary>
	public static Hashtable LastReport()
	{
		lock (g_lock)
		{
			return g_lastReport;
		}
	}

	public static double GetBalance(string playerToken, string item)
	{
		lock (g_lock)
		{
			double amount;
			Dictionary<string, double> items;
			return g_balances.TryGetValue(playerToken, out items) && items.TryGetValue(item, out amount) ? amount : 0.0;
		}
	}

	static async Task Serve(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Handle(context));
		}
	}

	static async Task Handle(HttpListenerContext context)
	{
		int status = 200;
		object reply;
		try
		{
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
			for (int i = 0; i < parts.Length; ++i)
			{
				parts[i] = Uri.UnescapeDataString(parts[i]);
			}
			if (parts.Length == 3 && parts[2] == "regions")
			{
				await Task.Delay(RegionsDelay);
			}
			lock (g_lock)
			{
				reply = Route(context.Request.HttpMethod, parts, context.Request.QueryString, MiniJSON.JsonDecode(body) as Hashtable, ref status);
			}
		}
		catch (Exception e)
		{
			status = 500;
			reply = Error(e.Message);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(MiniJSON.JsonEncode(reply));
		try
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
		catch (Exception)
		{
			// The client went away.
		}
	}

	static object Route(string method, string[] parts, System.Collections.Specialized.NameValueCollection query, Hashtable body, ref int status)
	{
		string route = parts[0];
		bool post = method == "POST";
		if (route == "payments" && parts.Length == 1 && post)
		{
			return Payment(body, ref status);
		}
		if (route == "players" && parts.Length == 1 && post)
		{
			string name = body != null && body["name"] is string ? (string)body["name"] : "";
			return Table("token", RegisterPlayer(name), "name", name);
		}
		if (route == "players" && parts.Length == 3 && parts[2] == "regions" && !post)
		{
			ArrayList regions = new ArrayList();
			foreach (KeyValuePair<string, Dictionary<string, Hashtable>> region in g_scores)
			{
				if (region.Value.ContainsKey(parts[1]))
				{
					regions.Add(region.Key);
				}
			}
			return Table("regions", regions);
		}
		if (route == "players" && parts.Length == 4 && parts[2] == "inventory" && post && (parts[3] == "purchase" || parts[3] == "consume"))
		{
			return Inventory(parts[1], parts[3], body, ref status);
		}
		if (route == "leaderboards" && parts.Length == 2 && !post)
		{
			int limit;
			return Leaderboard(parts[1], query["player"], int.TryParse(query["limit"], out limit) ? limit : int.MaxValue);
		}
		if (route == "updates" && parts.Length == 1)
		{
			g_lastReport = body;
			return g_updates.Count > 0 ? g_updates.Dequeue() : new Hashtable();
		}
		status = 404;
		return Error("no route " + method + " /" + string.Join("/", parts));
	}

	static object Payment(Hashtable body, ref int status)
	{
		Hashtable data = body != null ? body["data"] as Hashtable : null;
		if (data == null || !(body["cost"] is double) || !(body["cost_currency"] is string))
		{
			status = 400;
			return Error("data, cost and cost_currency needed");
		}
		bool signed = !string.IsNullOrEmpty(data["content"] as string) && !string.IsNullOrEmpty(data["signature"] as string);
		return Table("verified", VerifyPayments && signed);
	}

	/// <summary>action is "purchase" or "consume".</summary>
	static object Inventory(string token, string action, Hashtable body, ref int status)
	{
		Dictionary<string, double> items;
		if (!g_balances.TryGetValue(token, out items))
		{
			items = new Dictionary<string, double>();
			g_balances[token] = items;
		}
		string item = (string)body["item"];
		double amount = (double)body["amount"];
		double balance;
		items.TryGetValue(item, out balance);
		if (action == "consume" && balance < amount)
		{
			status = 409;
			return Table("error", "insufficient balance", "balances", Balances(items));
		}
		items[item] = action == "purchase" ? balance + amount : balance - amount;
		return Table("balances", Balances(items));
	}

	static Hashtable Balances(Dictionary<string, double> items)
	{
		Hashtable balances = new Hashtable();
		foreach (KeyValuePair<string, double> item in items)
		{
			balances[item.Key] = item.Value;
		}
		return balances;
	}

	static void AddScore(string regionId, string token, long score, float lng, float lat)
	{
		lock (g_lock)
		{
			Dictionary<string, Hashtable> scores;
			if (!g_scores.TryGetValue(regionId, out scores))
			{
				scores = new Dictionary<string, Hashtable>();
				g_scores[regionId] = scores;
			}
			Hashtable old;
			if (scores.TryGetValue(token, out old) && (long)old["score"] >= score)
			{
				return;
			}
			Hashtable entry = Table("token", token, "score", score);
			if (!float.IsNaN(lng) && !float.IsNaN(lat))
			{
				entry["lng"] = lng;
				entry["lat"] = lat;
			}
			scores[token] = entry;
		}
	}

	static Hashtable Leaderboard(string regionId, string player, int limit)
	{
		List<Hashtable> sorted = new List<Hashtable>();
		Dictionary<string, Hashtable> scores;
		if (g_scores.TryGetValue(regionId, out scores))
		{
			sorted.AddRange(scores.Values);
		}
		sorted.Sort((a, b) => ((long)b["score"]).CompareTo((long)a["score"]));
		ArrayList list = new ArrayList();
		Hashtable mine = null;
		for (int i = 0; i < sorted.Count; ++i)
		{
			Hashtable entry = (Hashtable)sorted[i].Clone();
			string name;
			entry["rank"] = i + 1;
			entry["name"] = g_names.TryGetValue((string)entry["token"], out name) ? name : "";
			if (i < limit)
			{
				list.Add(entry);
			}
			if ((string)entry["token"] == player)
			{
				mine = entry;
			}
		}
		return Table("id", regionId, "scores", list, "player", mine);
	}

	static Hashtable Error(string message)
	{
		return Table("error", message);
	}

	static Hashtable Table(params object[] pairs)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			table[pairs[i]] = pairs[i + 1];
		}
		return table;
	}
}
