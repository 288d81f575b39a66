using UnityEngine;
using System.IO;

/// <summary>
/// Keeps the player's profile and the designers' tweaks in files under
/// Application.persistentDataPath and hands them to the scene's objects through the OnResetProfile,
/// OnSaveProfile, OnLoadProfile, OnSaveTweaks and OnLoadTweaks messages. At start the tweaks are
/// loaded (or written when there is no tweaks file yet), then the profile is loaded, or reset when
/// there is none.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	string					m_playerName = string.Empty;

	static ProfileManager	g_instance = null;
	public static ProfileManager Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	void Start()
	{
		if (File.Exists(TweaksFile()))
		{
			SendToScene("OnLoadTweaks", new LoadProfileUtil(TweaksFile()));
		}
		else
		{
			SaveTweaks();
		}

		if (File.Exists(ProfileFile()))
		{
			SendToScene("OnLoadProfile", new LoadProfileUtil(ProfileFile()));
		}
		else
		{
			SendToScene("OnResetProfile", null);
		}
		SigslotController.SendSignal("OnProfileUpdated");
	}

	public void Save()
	{
		Save(false, true);
	}

	/// <summary>
	/// Writes the profile, and the tweaks as well when saveTweaks is set; log notes the save in the
	/// log.
	/// </summary>
	public void Save(bool saveTweaks, bool log)
	{
		SaveProfileUtil profile = new SaveProfileUtil();
		SendToScene("OnSaveProfile", profile);
		profile.Write(ProfileFile());
		if (saveTweaks)
		{
			SaveTweaks();
		}
		if (log)
		{
			Debug.Log("ProfileManager: profile saved");
		}
	}

	public string GetPlayerName()
	{
		return m_playerName;
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			Save();
		}
	}

	void SaveTweaks()
	{
		SaveProfileUtil tweaks = new SaveProfileUtil();
		SendToScene("OnSaveTweaks", tweaks);
		tweaks.Write(TweaksFile());
	}

	void OnResetProfile()
	{
		m_playerName = "Player" + Random.Range(10000, 100000);
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.SerialiseValue("m_playerName", ref m_playerName);
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.SerialiseValue("m_playerName", ref m_playerName);
	}

	static string ProfileFile()
	{
		return Path.Combine(Application.persistentDataPath, "Profile.txt");
	}

	static string TweaksFile()
	{
		return Path.Combine(Application.persistentDataPath, "Tweaks.txt");
	}

	static void SendToScene(string message, object value)
	{
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
