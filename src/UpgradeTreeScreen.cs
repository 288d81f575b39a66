/*
 * Screen for one piece of equipment's upgrade tree. When a transition to it starts, it reads the
 * equipment selected in FrontEndStateController, sends it to the gun info children and the tree
 * widget, then rebuilds the panels. Cancel pops the screen.
 */
using UnityEngine;

class UpgradeTreeScreen : MonoBehaviour
{
	GameObject	m_gunInfo;
	UpgradeTreeWidget	m_tree;

	UIPanelRebuilder m_panelRebuilder;

	void Awake()
	{
		m_gunInfo = GameObjectUtils.FindChildGameObject(transform, "GunInfo");
		m_tree = gameObject.GetComponentInChildren<UpgradeTreeWidget>();
		m_panelRebuilder = gameObject.AddComponent<UIPanelRebuilder>();
	}

	void OnTransitionToScreenStarted()
	{
		Equipment equipment = FrontEndStateController.Instance().GetSelectedEquipment();
		GameObjectUtils.SendMessageToChildren(m_gunInfo.transform, "OnSetEquipment", equipment, true);
		m_tree.SetEquipment(equipment);
		m_panelRebuilder.Rebuild();
	}

	void OnCancelClicked()
	{
		FrontEndStateController.Instance().PopScreen();
	}
}
