using UnityEngine;

/// <summary>
/// Where the game's server is and the keys the game uses with it and with the store. The host
/// points m_serverURL at the server; the player's token and the install's id are kept in PlayerPrefs.
/// </summary>
public class R2Settings : MonoBehaviour
{
	public string m_serverURL = string.Empty;
	public string m_devToken = string.Empty;
	public string m_publicKey = string.Empty;

	static R2Settings g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static R2Settings Instance()
	{
		return g_instance;
	}

	public static string ServerURL()
	{
		return g_instance.m_serverURL;
	}

	public static string PaymentsURL()
	{
		return ServerURL() + "payments";
	}

	public static string DevToken()
	{
		return g_instance.m_devToken;
	}

	public static string PublicKey()
	{
		return g_instance.m_publicKey;
	}

	/// <summary>
	/// The token the server gave the player when registering; empty until then.
	/// </summary>
	public static string PlayerToken()
	{
		return PlayerPrefs.GetString("R2PlayerToken", string.Empty);
	}

	public static void SetPlayerToken(string token)
	{
		PlayerPrefs.SetString("R2PlayerToken", token);
	}

	/// <summary>
	/// This install's id, made on first use.
	/// </summary>
	public string AppUid()
	{
		if (!PlayerPrefs.HasKey("R2AppUid"))
		{
			PlayerPrefs.SetString("R2AppUid", System.Guid.NewGuid().ToString("N"));
		}
		return PlayerPrefs.GetString("R2AppUid");
	}
}
