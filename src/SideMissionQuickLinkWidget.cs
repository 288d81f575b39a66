/*
 * Counter and cycler for active side missions. The label follows the active mission count, and
 * each click takes the next mission, looks up its location through the globe data controller,
 * centres the globe there and posts a "contract" ticker message.
 */
using UnityEngine;

class SideMissionQuickLinkWidget : MonoBehaviour
{
	UILabel						m_numMessagesLabel;
		
	GlobeSideMissionDataController	m_sideMissionController;
	int 							m_currentIndex = 0;
	int								m_currentNumMissions = -1;
	
	void Awake()
	{
		m_numMessagesLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"MessageCounterLabel");
		m_sideMissionController = GlobeSideMissionDataController.Instance();
	}
	
	void OnEnable()
	{
		// Reset to -1 so the label is rewritten on the first Update after re-enabling, even if the
		// count did not change.
		m_currentNumMissions = -1;
	}
	
		
	void Update()
	{
		if( m_currentNumMissions != m_sideMissionController.GetNumActiveMissions() )
		{
			m_currentNumMissions = m_sideMissionController.GetNumActiveMissions();
			
			m_numMessagesLabel.text = "" + m_currentNumMissions;
		}
	}
	
	void OnClick()
	{
		if(m_sideMissionController.GetNumActiveMissions() == 0)
		{
			return;
		}
	
		m_currentIndex++;
		if(m_currentIndex>=m_sideMissionController.GetNumActiveMissions())
		{
			m_currentIndex = 0;
		}
		
		GlobeSideMissionData sideMission = m_sideMissionController.GetActiveMission(m_currentIndex);
		// The side mission record supplies only a location ID, so the location is looked up to get
		// its coordinates and name.
		GlobeLocationData location = GlobeDataController.Instance().GetLocationData(sideMission.GetLocationID());
		GlobeController.Instance().SetTarget(location.GetCoords(),0.1f);
				
		if( BuildSettings.UseLocalisedStrings())
			BattleLogWidget.Instance().ShowTickerText(string.Format(Localization.instance.Get("TEXT_Contract_Available"),
				location.GetLocationName()),location);
		else
			BattleLogWidget.Instance().ShowTickerText("Contract in "+location.GetLocationName()+".", location);
	}
}
