/*
 * Cycles through helicopters, one per click, centring the globe on each and posting its squad name
 * to the battle log ticker. The counter label shows the helicopter count read when the widget is
 * enabled.
 */
using UnityEngine;

class HelicopterQuickLinkWidget : MonoBehaviour
{
	UILabel					m_numMessagesLabel;
	
	HelicopterDataController 	m_helicopterController;
	int 						m_currentIndex;
	
	void Awake()
	{
		m_numMessagesLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"MessageCounterLabel");
		m_helicopterController = HelicopterDataController.Instance();
	}
	
	void OnEnable()
	{
		m_currentIndex = 0;
		
		m_numMessagesLabel.text = "" + m_helicopterController.GetNumHelicopters();
	}
	
	void OnClick()
	{
		if(m_helicopterController.GetNumHelicopters() == 0)
		{
			return;
		}
	
		// The index is advanced before the lookup and wraps to 0 at the count, which keeps it in
		// range if helicopters were removed since the last click.
		m_currentIndex++;
		if(m_currentIndex>=m_helicopterController.GetNumHelicopters())
		{
			m_currentIndex = 0;
		}
		
		HelicopterData helicopter = m_helicopterController.GetHelicopterByIndex(m_currentIndex);
			
		GlobeController.Instance().SetTarget(helicopter.GetCurrentCoords(),0.1f);
				
		BattleLogWidget.Instance().ShowTickerText(helicopter.GetSquadName()+".", helicopter);
	}
}
