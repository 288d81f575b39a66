using UnityEngine;

/// <summary>
/// Shows the icon of an equipment: its children are the icons, named after the equipment, and only
/// the one that matches (case-insensitive) stays active, again each time the widget is enabled.
/// </summary>
public class EquipmentIconWidget : MonoBehaviour
{
	Equipment m_equipment = null;

	public void OnSetEquipment(Equipment equipment)
	{
		m_equipment = equipment;
		foreach (Transform icon in transform)
		{
			icon.gameObject.SetActiveRecursively(string.Compare(icon.name, equipment.name, true) == 0);
		}
	}

	void OnEnable()
	{
		if (m_equipment != null)
		{
			OnSetEquipment(m_equipment);
		}
	}
}
