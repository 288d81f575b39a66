using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells the player what goes on on the globe. It notes each time a location comes into an outbreak
/// warning, a contract, a strategic designation or a squad's arrival, and shows these in turn as the
/// primary messages, one at most every m_secondsBetweenMessages. The secondary messages are the
/// tutorial's tips, each shown once. It also opens a location's mission brief.
/// </summary>
public class FENarrativeDirector : MonoBehaviour
{
	static FENarrativeDirector	g_instance = null;

	public string[]				m_tutorialMessages = new string[0];
	public float				m_secondsBetweenMessages = 20.0f;

	List<LocationEventMessage>	m_messages = new List<LocationEventMessage>();
	List<string>				m_noted = new List<string>();
	int							m_nextTutorialMessage = 0;
	float						m_nextMessageTime = 0.0f;

	public static FENarrativeDirector Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	void Update()
	{
		foreach (GlobeLocationData location in GlobeDataController.Instance().GetLocations())
		{
			Note(location, LocationEventMessage.eEventType.OUTBREAK_WARNING, location.IsOutbreakWaiting());
			Note(location, LocationEventMessage.eEventType.SIDE_MISSION, location.IsSideMissionLocation());
			Note(location, LocationEventMessage.eEventType.PROTECTION_MISSION, location.IsProtectionMission());
			Note(location, LocationEventMessage.eEventType.HELICOPTER_ARRIVED, location.IsHelicopterOnRoute() && HelicopterDataController.Instance().GetHelicopter(location.GetHelicopterID()).IsAtLocation());
		}
	}

	/// <summary>
	/// A message when the location comes into the state; noted again once it has left it.
	/// </summary>
	void Note(GlobeLocationData location, LocationEventMessage.eEventType type, bool inState)
	{
		string key = type + " " + location.GetID();
		if (inState && !m_noted.Contains(key))
		{
			m_noted.Add(key);
			m_messages.Add(new LocationEventMessage(type, location));
		}
		else if (!inState)
		{
			m_noted.Remove(key);
		}
	}

	public void ShowPrimaryMessage()
	{
		if (m_messages.Count > 0 && Time.time >= m_nextMessageTime)
		{
			LocationEventMessage message = m_messages[0];
			m_messages.RemoveAt(0);
			message.Show();
			m_nextMessageTime = Time.time + m_secondsBetweenMessages;
		}
	}

	public void ShowSecondaryMessage()
	{
		if (m_nextTutorialMessage < m_tutorialMessages.Length)
		{
			DialogManager.Instance().ShowCharacter(m_tutorialMessages[m_nextTutorialMessage], true, 0.0f);
			m_nextTutorialMessage++;
		}
	}

	public void ShowMissionBreif(GlobeLocationData location)
	{
		if (location.IsSideMissionLocation())
		{
			DialogManager.Instance().ShowSideMissionBrief(location, null);
		}
		else
		{
			DialogManager.Instance().ShowProtectionMissionDetails(location);
		}
	}

	void OnResetProfile()
	{
		m_nextTutorialMessage = 0;
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.SerialiseValue("m_nextTutorialMessage", ref m_nextTutorialMessage);
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.SerialiseValue("m_nextTutorialMessage", ref m_nextTutorialMessage);
	}
}
