/*
 * One node of an upgrade tree bound to a Researchable. Init hides the whole node when there is no
 * item to research. Otherwise it wires the child ResearchableWidget and shows one of two displays.
 * An item carrying an Equipment component gets an equipment icon with its name. Any other item
 * gets the stat icon whose child name matches the item name, ignoring case. Update polls the
 * Researchable state, and SetState toggles the owned and locked overlays.
 */
using UnityEngine;

class UpgradeTreeNodeWidget : MonoBehaviour
{
	public Researchable	m_reserachable = null;

	GameObject			m_lockedState;
	GameObject			m_ownedState;

	GameObject			m_statIcons;
	GameObject			m_equipmentIcon;
	UILabel				m_gunIconNameLabel;

	Researchable.eState	m_state = Researchable.eState.MAX;

	void Awake()
	{
		m_lockedState = GameObjectUtils.FindChildGameObject(transform, "LockedState");
		m_ownedState = GameObjectUtils.FindChildGameObject(transform, "OwnedState");

		m_statIcons = GameObjectUtils.FindChildGameObject(transform, "StatIcons");
		m_equipmentIcon = GameObjectUtils.FindChildGameObject(transform, "EquipmentIcon");
		m_gunIconNameLabel = GameObjectUtils.GetChildComponent<UILabel>(m_equipmentIcon.transform, "Name");
	}

	public void Init(Researchable researchable)
	{
		m_reserachable = researchable;

		if(m_reserachable.m_itemToResearch == null)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}

		//connect up the researchable controls
		ResearchableWidget rw = gameObject.GetComponentInChildren<ResearchableWidget>();
		rw.Init(m_reserachable);


		Equipment gun = researchable.m_itemToResearch.GetComponent<Equipment>();
		if(gun != null)
		{
			//gun! show the gun icon
			m_statIcons.SetActiveRecursively(false);

			//set the gun info
			EquipmentIconWidget icon = m_equipmentIcon.GetComponentInChildren<EquipmentIconWidget>();
			icon.OnSetEquipment(gun);
			m_gunIconNameLabel.text = gun.m_niceName;

			// This replaces the LockedState found in Awake with the one under the visible icon, so
			// SetState toggles the overlay of the branch being shown.
			m_lockedState = GameObjectUtils.FindChildGameObject(m_equipmentIcon.transform, "LockedState");
		}
		else
		{
			//not gun! show the stat icon!
			m_equipmentIcon.SetActiveRecursively(false);

			//figure out which icon to show
			Transform statIcons = m_statIcons.transform;
			for(int iChild = 0; iChild < statIcons.childCount; ++iChild)
			{
				Transform child = statIcons.GetChild(iChild);
				// The compare ignores case, e.g. a child named Damage is shown for an item named
				// damage, and every other child is hidden.
				child.gameObject.SetActiveRecursively(string.Compare(child.name, m_reserachable.m_itemToResearch.name, true) == 0);
			}

			m_lockedState = GameObjectUtils.FindChildGameObject(statIcons, "LockedState");
		}

		SetState(m_reserachable.GetState());

		Update();
	}

	void Update()
	{
		Researchable.eState state = m_reserachable.GetState();
		if(state != m_state)
		{
			SetState(state);
		}
	}

	void SetState(Researchable.eState state)
	{
		m_state = state;

		m_ownedState.SetActiveRecursively(m_state == Researchable.eState.UNLOCKED);
		// States other than UNLOCKED and LOCKED, such as RESEARCHING, hide both overlays.
		m_lockedState.SetActiveRecursively(m_state == Researchable.eState.LOCKED);
	}
}
