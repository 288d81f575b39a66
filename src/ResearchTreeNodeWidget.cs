/*
 * Drives one equipment node of the research tree. On Awake it looks up the equipment whose entry
 * matches this GameObject's name, fills in the icon and name label, finds the four state child
 * objects and points every child button message at this object. Each time the node is enabled it
 * shows locked or unlocked art and, for unlocked equipment whose ResearchTree15 is not fully
 * unlocked, whether any upgrade is affordable. Clicking the unlocked node while no dialog is
 * showing records the equipment as selected and pushes the upgrade tree screen.
 */
using UnityEngine;

class ResearchTreeNodeWidget : MonoBehaviour
{
	GameObject			m_lockedState;
	GameObject			m_unlockedState;
	GameObject			m_upgradeAvailableState;
	GameObject			m_upgradeUnavailableState;

	Equipment			m_equipment = null;

	void Awake()
	{
		EquipmentDatabase ed = EquipmentDatabase.Instance();
		// The GameObject's name must match an equipment entry, because m_equipment is used below
		// and in OnEnable without a null check.
		m_equipment = ed.FindEquipment(name);

		EquipmentIconWidget icon = gameObject.GetComponentInChildren<EquipmentIconWidget>();
		icon.OnSetEquipment(m_equipment);

		m_lockedState = GameObjectUtils.FindChildGameObject(transform, "LockedState");
		m_unlockedState = GameObjectUtils.FindChildGameObject(transform, "UnLockedState");
		m_upgradeAvailableState = GameObjectUtils.FindChildGameObject(transform, "UpgradeAvailableState");
		m_upgradeUnavailableState = GameObjectUtils.FindChildGameObject(transform, "UpgradeUnavailableState");

		UILabel nameLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "Name");
		nameLabel.text = m_equipment.m_niceName;

		// Passing true also includes inactive children, so buttons under state objects that are
		// currently hidden still send their messages, such as OnUnlockedClicked, to this node.
		UIButtonMessage[] buttons = gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		foreach(UIButtonMessage button in buttons)
		{
			button.target = gameObject;
		}
	}

	void OnEnable()
	{
		ResearchTree15 researchTree = m_equipment.GetComponentInChildren<ResearchTree15>();
		if(researchTree != null) // If we're a gun with upgrades, set up the relevant graphics (NOTE: Don't update all the time, updating once on enable should be good enough!)
		{
			bool unlocked = m_equipment.IsUnlocked();

			m_lockedState.SetActiveRecursively(!unlocked);
			m_unlockedState.SetActiveRecursively(unlocked);

			if(unlocked && !researchTree.IsFullyUnlocked())
			{
				bool canAffordUpgrade = researchTree.IsAnythingAffordable();

				m_upgradeAvailableState.SetActiveRecursively(canAffordUpgrade);
				m_upgradeUnavailableState.SetActiveRecursively(!canAffordUpgrade);
			}
			else
			{
				m_upgradeAvailableState.SetActiveRecursively(false);
				m_upgradeUnavailableState.SetActiveRecursively(false);
			}
		}
		else
		{
			// Without a ResearchTree15, the locked and unlocked objects keep whatever active state
			// they already had, and only the two upgrade indicators are hidden.
			m_upgradeAvailableState.SetActiveRecursively(false);
			m_upgradeUnavailableState.SetActiveRecursively(false);
		}
	}

	void OnUnlockedClicked()
	{
		if(!DialogManager.Instance().IsShowing())
		{
			//NOTE: not actually selecting a gun in this sense, just telling the upgrade screen what we're showing
			FrontEndStateController.Instance().SetSelectedEquipment(m_equipment);
			FrontEndStateController.Instance().PushScreen("UpgradeTreeScreen");
		}
	}
}
