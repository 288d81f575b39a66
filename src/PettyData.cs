/*
 * Holds four one-time flags that other code sets directly through the public fields. All four
 * return to false on profile reset, and save and load pass them through SerialiseValue under the
 * PettyData path with the same keys in the same order.
 */
using UnityEngine;

/// <summary>
/// Small one-off flags (helps and reminders already shown), saved with the profile.
/// </summary>
public class PettyData : MonoBehaviour
{
	public bool		m_playedThroughTutorial = false;
	public bool		m_playerHasSeenLittlebirdHelp = false;
	public bool		m_playerHasSeenResearchHelp = false;
	public bool		m_shownEliteSolderIAPReminder = false;

	static PettyData	g_instance = null;
	public static PettyData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// Every flag must be listed here, or a reset would carry that flag over from the previous
	/// profile.
	/// </summary>
	void OnResetProfile()
	{
		m_playedThroughTutorial = false;
		m_playerHasSeenLittlebirdHelp = false;
		m_playerHasSeenResearchHelp = false;
		m_shownEliteSolderIAPReminder = false;
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath("PettyData");
		profile.SerialiseValue("m_playedThroughTutorial", ref m_playedThroughTutorial);
		profile.SerialiseValue("m_playerHasSeenLittlebirdHelp", ref m_playerHasSeenLittlebirdHelp);
		profile.SerialiseValue("m_playerHasSeenResearchHelp", ref m_playerHasSeenResearchHelp);
		profile.SerialiseValue("m_shownEliteSolderIAPReminder", ref m_shownEliteSolderIAPReminder);
		profile.PopPath();
	}

	/// <summary>
	/// A flag survives a save and load only if its key here matches the save side exactly.
	/// </summary>
	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.PushPath("PettyData");
		profile.SerialiseValue("m_playedThroughTutorial", ref m_playedThroughTutorial);
		profile.SerialiseValue("m_playerHasSeenLittlebirdHelp", ref m_playerHasSeenLittlebirdHelp);
		profile.SerialiseValue("m_playerHasSeenResearchHelp", ref m_playerHasSeenResearchHelp);
		profile.SerialiseValue("m_shownEliteSolderIAPReminder", ref m_shownEliteSolderIAPReminder);
		profile.PopPath();
	}
}
