using UnityEngine;

/// <summary>
/// An outpost tower: the home of at most one helicopter, the one whose outpost is its location.
/// </summary>
public class GlobeOutPostTowerData : MonoBehaviour
{
	public int GetLocationID()
	{
		return GetComponent<GlobeTowerData>().GetLocationID();
	}

	public HelicopterData GetHelicopter()
	{
		HelicopterDataController helicopters = HelicopterDataController.Instance();
		for (int i = 0; i < helicopters.GetNumHelicopters(); i++)
		{
			if (helicopters.GetHelicopterByIndex(i).GetOutpostLocationID() == GetLocationID())
			{
				return helicopters.GetHelicopterByIndex(i);
			}
		}
		return null;
	}

	/// <summary>
	/// A new helicopter from the equipment's prefab. One already here is replaced, its soldiers going
	/// to the new one (its selling price is taken off the new one's cost by the buyer).
	/// </summary>
	public HelicopterData CreateHelicopter(Equipment equipment)
	{
		HelicopterData current = GetHelicopter();
		if (current != null)
		{
			HelicopterDataController.Instance().RemoveHelicopter(current);
		}
		HelicopterData helicopter = HelicopterDataController.Instance().CreateHelicopter(equipment.GetComponent<HelicopterEquipment>().m_helicopterDataPrefab, equipment.name, GetLocationID());
		foreach (SoldierData soldier in SoldierRoster.Instance().m_soldiers)
		{
			if (current != null && soldier.GetHelicopterID() == current.GetID())
			{
				soldier.m_helicopterID = helicopter.GetID();
			}
		}
		return helicopter;
	}
}
