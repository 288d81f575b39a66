/*
 * Counts soldiers and primary or secondary equipment with an upgrade available, and pushes an
 * upgrade screen on click. Awake registers for research, upgrade, levelling and profile signals
 * and OnDestroy unregisters them; each of these events, plus screen entry and resume, rebuilds
 * both lists and the counter label. Spending research points delays the rebuild by one frame with
 * a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class UpgradeQuickLinkWidget : MonoBehaviour
{
	UILabel	m_numMessagesLabel;
	
	/// <summary>
	/// The capacities only presize the lists; they grow if more entries are added.
	/// </summary>
	List<SoldierData> m_soldiersWithUpgrades = new List<SoldierData>(32);
	List<Equipment>	  m_equipmentWithUpgrades = new List<Equipment>(64);
	
	void Awake()
	{
		m_numMessagesLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"MessageCounterLabel");
		
		SigslotController.RegisterSlot(this,"OnEquipmentResearched");
		SigslotController.RegisterSlot(this,"OnEquipmentUpgraded");
		SigslotController.RegisterSlot(this,"OnResearchPointsSpent");
		SigslotController.RegisterSlot(this,"OnSoldierLevelledUp");
		SigslotController.RegisterSlot(this,"OnProfileUpdated");
	}
	
	void OnDestroy()
	{
		SigslotController.UnRegisterSlot(this,"OnEquipmentResearched");
		SigslotController.UnRegisterSlot(this,"OnEquipmentUpgraded");
		SigslotController.UnRegisterSlot(this,"OnResearchPointsSpent");
		SigslotController.UnRegisterSlot(this,"OnSoldierLevelledUp");
		SigslotController.UnRegisterSlot(this,"OnProfileUpdated");
	}
	
	IEnumerator DelayFrameRefreshUnlockables()
	{
		// Yielding 0 waits one frame before the rebuild.
		yield return 0;
		RefreshUnlockables();
	}
	
	void RefreshUnlockables()
	{
		m_soldiersWithUpgrades.Clear();
		foreach( SoldierData soldier in SoldierRoster.Instance().m_soldiers)
		{
			if(soldier.HasAvailableUpgrade() )
			{
				m_soldiersWithUpgrades.Add(soldier);
			}
		}
		
		m_equipmentWithUpgrades.Clear();
		// Both weapon types append to the same list, which is passed by ref after being cleared
		// above.
		EquipmentDatabase.Instance().GetUpgradableAndAffordableItems(Equipment.eType.PRIMARY, ref m_equipmentWithUpgrades);
		EquipmentDatabase.Instance().GetUpgradableAndAffordableItems(Equipment.eType.SECONDARY, ref m_equipmentWithUpgrades);
		
		m_numMessagesLabel.text = ""+(m_soldiersWithUpgrades.Count + m_equipmentWithUpgrades.Count);
	}
	
	void OnClick()
	{
		// Only the first entry of each list is selected.
		if( m_soldiersWithUpgrades.Count > 0)
		{
			FrontEndStateController.Instance().SetSelectedSoldier(m_soldiersWithUpgrades[0]);
			FrontEndStateController.Instance().PushScreen("SoldierTrainingScreen");
		}
		if( m_equipmentWithUpgrades.Count >0)
		{
			FrontEndStateController.Instance().SetSelectedEquipment(m_equipmentWithUpgrades[0]);
			FrontEndStateController.Instance().PushScreen("GunInfoScreen");
		}
	}
		
	void OnResetScenario()
	{
		RefreshUnlockables();
	}	

	void OnProfileUpdated()
	{
		RefreshUnlockables();
	}
	
	void OnResearchPointsSpent(int pointsSpent)
	{
		// Hack because multiple research updates causes a refresh to late
		if(gameObject.active)
		{
			StartCoroutine(DelayFrameRefreshUnlockables());
		}
	}
	void OnEquipmentResearched( Equipment equipment)
	{
		RefreshUnlockables();
	}
	
	void OnEquipmentUpgraded( Equipment equipment)
	{
		RefreshUnlockables();
	}
	
	void OnSoldierLevelledUp(SoldierData soldier)
	{
		RefreshUnlockables();
	}		
	
	void OnTransitionToScreenStarted()
	{
		RefreshUnlockables();
	}
	
	void OnScreenResumed()
	{
		RefreshUnlockables();
	}
}
