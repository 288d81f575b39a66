using UnityEngine;

/// <summary>
/// Helpers for the game's requests to its server.
/// </summary>
public class HttpUtils
{
	public static byte[] GetJsonBytes(string json)
	{
		return System.Text.Encoding.UTF8.GetBytes(json);
	}

	public static bool HasNetworkConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
