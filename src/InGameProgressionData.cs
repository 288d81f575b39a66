/*
 * Counts failed missions as one integer that is zeroed on profile reset and saved and loaded under
 * the InGameProgressionData path.
 */
using UnityEngine;

/// <summary>
/// How the player has fared in the missions so far, saved with the profile.
/// </summary>
public class InGameProgressionData : MonoBehaviour
{
	int		m_numMissionsFailed = 0;

	static InGameProgressionData	g_instance = null;
	public static InGameProgressionData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public int GetNumMissionsFailed()
	{
		return m_numMissionsFailed;
	}

	public void MissionFailed()
	{
		m_numMissionsFailed++;
	}

	void OnResetProfile()
	{
		m_numMissionsFailed = 0;
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath("InGameProgressionData");
		profile.SerialiseValue("m_numMissionsFailed", ref m_numMissionsFailed);
		profile.PopPath();
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.PushPath("InGameProgressionData");
		// Because SerialiseValue takes a ref, the same call serves both save and load, but the key
		// must match the save side.
		profile.SerialiseValue("m_numMissionsFailed", ref m_numMissionsFailed);
		profile.PopPath();
	}
}
