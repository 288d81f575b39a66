/*
 * Counter for potential outbreak locations. The label is rewritten whenever the count changes, and
 * each click moves to the next location, centres the globe on it and posts a "virus sighted"
 * ticker message, localised when the build uses localised strings.
 */
using UnityEngine;

class PotentialOutbreakQuickLinkWidget : MonoBehaviour
{
	UILabel						m_numMessagesLabel;
				
	OutbreakDataController 			m_outbreakController;
	int 							m_currentIndex;
	/// <summary>
	/// -1 never equals a real count, so the first Update after enabling always writes the label.
	/// </summary>
	int							m_currentNum = -1;
			
	void Awake()
	{
		m_numMessagesLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"MessageCounterLabel");
		m_outbreakController = OutbreakDataController.Instance();
	}
	
	void OnEnable()
	{
		m_currentNum = -1;
	}
	
	void Update()
	{
		if( m_currentNum != m_outbreakController.GetNumPotentialOutbreakLocations() )
		{
			m_currentNum = m_outbreakController.GetNumPotentialOutbreakLocations();
			m_numMessagesLabel.text = "" + m_currentNum;
		}
	}
	
	void OnClick()
	{
		if(m_outbreakController.GetNumPotentialOutbreakLocations() == 0 )
		{
			return;
		}
	
		// The index keeps its value while the widget is disabled; advancing before the lookup and
		// wrapping to 0 at the count keeps it valid after the list shrinks.
		m_currentIndex++;
		if(m_currentIndex>=m_outbreakController.GetNumPotentialOutbreakLocations())
		{
			m_currentIndex = 0;
		}
	
		GlobeLocationData outbreakLocation = m_outbreakController.GetPotentialOutbreakLocation(m_currentIndex);
		
		GlobeController.Instance().SetTarget(outbreakLocation.GetCoords(),0.1f);
		
		if( BuildSettings.UseLocalisedStrings())
			BattleLogWidget.Instance().ShowTickerText(
				string.Format( Localization.instance.Get("TEXT_Virus_Sighted"), outbreakLocation.GetLocationName()) ,
			outbreakLocation);
		else
			BattleLogWidget.Instance().ShowTickerText("Virus sighted in "+outbreakLocation.GetLocationName()+".", outbreakLocation);
		
	}
}
