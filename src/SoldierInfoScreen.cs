/*
 * Shows the selected soldier's name, level and display state. On entering the screen it reads the
 * soldier from the front-end state, finds the labels, sends the soldier to the child objects
 * through OnSetSoldier and fills in the labels. Update then refreshes the labels whenever the
 * soldier's location changes.
 */
using UnityEngine;

class SoldierInfoScreen : MonoBehaviour
{
	SoldierData	m_soldier;
	UILabel		m_nameLabel;
	UILabel		m_levelLabel;
	UILabel		m_StateLabel;
	
	eSoldierLocation	m_lastState = eSoldierLocation.AT_BASE;
	
	void Update()
	{
		// The null check covers frames before the screen is first entered, while the soldier and
		// labels are still unset.
		if( m_soldier!=null && m_lastState != m_soldier.GetLocation() )
		{
			m_lastState = m_soldier.GetLocation();
			UpdateView();
		}
	}

	void OnTransitionToScreenStarted()
	{
		m_soldier = FrontEndStateController.Instance().GetSelectedSoldier();
		m_nameLabel = GameObjectUtils.FindChildTransform( transform, "Name").GetComponentInChildren<UILabel>();
		m_levelLabel = GameObjectUtils.FindChildTransform( transform, "Level").GetComponentInChildren<UILabel>();
		m_StateLabel = GameObjectUtils.FindChildTransform( transform, "State").GetComponentInChildren<UILabel>();
		
		GameObjectUtils.SendMessageToChildren( transform, "OnSetSoldier", m_soldier, true );
		
		UpdateView();
	}
	
	void UpdateView()
	{
		m_nameLabel.text = m_soldier.GetName();
		m_levelLabel.text = m_soldier.GetLevel().ToString();
		m_StateLabel.text = m_soldier.GetDisplayState();
	}
	
	void OnTrainClicked()
	{
		FrontEndStateController.Instance().SetSelectedSoldier(m_soldier);
		FrontEndStateController.Instance().PushScreen("SoldierTrainingScreen");
	}
	
	void OnBackClicked()
	{
		FrontEndStateController.Instance().PushScreen("SoldierRosterScreen");		
	}
}
