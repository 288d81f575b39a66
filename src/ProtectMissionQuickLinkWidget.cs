/*
 * Counter and cycler for active protection missions. Update rewrites the label whenever the active
 * count changes. Each click advances to the next mission, centres the globe on it and posts a
 * ticker line whose wording depends on whether the location is infected.
 */
using UnityEngine;

class ProtectMissionQuickLinkWidget : MonoBehaviour
{
	UILabel							m_numMessagesLabel;
		
	GlobeProtectionMissionDataController	m_missionController;
	int 									m_currentIndex = 0;
	/// <summary>
	/// Starts at -1 so the first Update writes the label; after that it is updated only in Update,
	/// and only when the active count changes.
	/// </summary>
	int										m_currentNumMissions = -1;
	
	void Awake()
	{
		m_numMessagesLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"MessageCounterLabel");
		m_missionController = GlobeProtectionMissionDataController.Instance();
	}
		
	void Update()
	{
		if( m_currentNumMissions != m_missionController.GetNumActiveMissions() )
		{
			m_currentNumMissions = m_missionController.GetNumActiveMissions();
			
			m_numMessagesLabel.text = "" + m_currentNumMissions;
		}
	}
	
	void OnClick()
	{
		if(m_missionController.GetNumActiveMissions() == 0)
		{
			return;
		}
	
		// With three active missions and the index starting at 0, clicks visit indices 1, 2, 0, 1
		// in turn.
		m_currentIndex++;
		if(m_currentIndex>=m_missionController.GetNumActiveMissions())
		{
			m_currentIndex = 0;
		}
		
		GlobeLocationData sideMission = m_missionController.GetActiveMission(m_currentIndex);
		
		GlobeController.Instance().SetTarget(sideMission.GetCoords(),0.1f);

		// Infected locations get a "clear the infection" message, and uninfected ones get "keep
		// uninfected", each localised when the build uses localised strings.
		if(sideMission.IsInfected())
		{
			if( BuildSettings.UseLocalisedStrings())
				BattleLogWidget.Instance().ShowTickerText(string.Format(
				Localization.instance.Get("TEXT_Strategic_Infected"), sideMission.GetLocationName()), sideMission);
			else
				BattleLogWidget.Instance().ShowTickerText("Strategic Location "+sideMission.GetLocationName()+". Clear the infection.", sideMission);
			
		}
		else
		{
			if( BuildSettings.UseLocalisedStrings())
				BattleLogWidget.Instance().ShowTickerText(string.Format(
				Localization.instance.Get("TEXT_Strategic_Uninfected"), sideMission.GetLocationName()), sideMission);
			else
				BattleLogWidget.Instance().ShowTickerText("Strategic Location "+sideMission.GetLocationName()+". Keep uninfected.", sideMission);
		}
	}
}
