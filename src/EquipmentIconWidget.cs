using UnityEngine;

/// <summary>
/// Shows the icon of an equipment: its children are the icons, named after the equipment, and only
/// the one that matches (case-insensitive) stays active.
/// </summary>
public class EquipmentIconWidget : MonoBehaviour
{
	public void OnSetEquipment(Equipment equipment)
	{
		foreach (Transform icon in transform)
		{
			icon.gameObject.SetActiveRecursively(string.Compare(icon.name, equipment.name, true) == 0);
		}
	}
}
