using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's client of the server's players and leaderboards. Initialise registers the player
/// and keeps the token the server hands back in R2Settings; RequestLeaderboard fetches a region's
/// top scores with the player's own; RefreshPlayerRegions fetches the regions where the player
/// has a score. The answers arrive on later frames.
/// </summary>
public class LeaderboardData : MonoBehaviour
{
	public class Score
	{
		public int m_rank;
		public string m_name;
		public long m_score;
		private string m_playerToken;
		private bool m_hasLongLat;
		private float m_long;
		private float m_lat;

		public Score(Hashtable entry)
		{
			m_rank = System.Convert.ToInt32(entry["rank"]);
			m_name = entry["name"] as string;
			m_score = System.Convert.ToInt64(entry["score"]);
			m_playerToken = entry["token"] as string;
			m_hasLongLat = entry["lng"] != null && entry["lat"] != null;
			if (m_hasLongLat)
			{
				m_long = System.Convert.ToSingle(entry["lng"]);
				m_lat = System.Convert.ToSingle(entry["lat"]);
			}
		}

		public string GetPlayerToken()
		{
			return m_playerToken;
		}

		public bool HasLongLat()
		{
			return m_hasLongLat;
		}

		public float GetLong()
		{
			return m_long;
		}

		public float GetLat()
		{
			return m_lat;
		}
	}

	public class RegionLeaderboard
	{
		public int m_id;
		public List<Score> m_scores = new List<Score>();
		public Score m_playerScore;
	}

	public delegate void LeaderboardCallback(RegionLeaderboard leaderboard);

	delegate void ReplyCallback(Hashtable reply);

	public int m_numScores = 10;

	private static LeaderboardData g_instance = null;

	private List<int> m_playerRegions = new List<int>();
	private int m_requestsAsked = 0;
	private int m_requestsAnswered = 0;

	public static LeaderboardData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void Initialise(string playerName)
	{
		Hashtable player = new Hashtable();
		player["name"] = playerName;
		StartCoroutine(Send("POST", "players", player, OnPlayerRegistered));
	}

	void OnPlayerRegistered(Hashtable reply)
	{
		R2Settings.SetPlayerToken((string)reply["token"]);
		Debug.Log("LeaderboardData: registered " + reply["name"]);
	}

	public void RefreshPlayerRegions()
	{
		StartCoroutine(Send("GET", "players/" + R2Settings.PlayerToken() + "/regions", null, OnPlayerRegions));
	}

	void OnPlayerRegions(Hashtable reply)
	{
		m_playerRegions.Clear();
		foreach (object id in (ArrayList)reply["regions"])
		{
			m_playerRegions.Add(int.Parse(id.ToString()));
		}
	}

	public bool IsPlayerInRegion(int regionId)
	{
		return m_playerRegions.Contains(regionId);
	}

	public void RequestLeaderboard(RegionData region, LeaderboardCallback callback)
	{
		string path = "leaderboards/" + region.m_id + "?limit=" + m_numScores + "&player=" + R2Settings.PlayerToken();
		StartCoroutine(Send("GET", path, null, delegate(Hashtable reply)
		{
			RegionLeaderboard leaderboard = new RegionLeaderboard();
			leaderboard.m_id = int.Parse(reply["id"].ToString());
			foreach (Hashtable entry in (ArrayList)reply["scores"])
			{
				leaderboard.m_scores.Add(new Score(entry));
			}
			if (reply["player"] != null)
			{
				leaderboard.m_playerScore = new Score((Hashtable)reply["player"]);
			}
			callback(leaderboard);
		}));
	}

	public Score GetPlayersScore(RegionLeaderboard leaderboard)
	{
		return leaderboard.m_playerScore;
	}

	/// <summary>
	/// Requests go out one at a time, in the order asked, so their replies are applied in that order.
	/// A request that fails (no network, or the server refuses it) is logged and not answered.
	/// </summary>
	IEnumerator Send(string method, string path, Hashtable data, ReplyCallback callback)
	{
		int turn = m_requestsAsked++;
		while (turn != m_requestsAnswered)
		{
			yield return 0;
		}
		byte[] bytes = data != null ? HttpUtils.GetJsonBytes(MiniJSON.JsonEncode(data)) : null;
		HTTP.Request request = new HTTP.Request(method, R2Settings.ServerURL() + path, bytes);
		request.AddHeader("X-R2-Developer", R2Settings.DevToken());
		request.AddHeader("Content-Type", "application/json");
		request.Send();

		while (!request.isDone)
		{
			yield return 0;
		}
		m_requestsAnswered++;

		if (request.response.status != 200)
		{
			Debug.LogWarning("LeaderboardData: " + method + " " + path + " failed: " + request.response.status);
			yield break;
		}
		callback(MiniJSON.JsonDecode(request.response.Text) as Hashtable);
	}
}
