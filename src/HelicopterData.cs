using UnityEngine;

/// <summary>
/// A helicopter bought for an outpost (a copy of the prefab its equipment holds, made by
/// HelicopterDataController): its model and stats, fuel, squad name, where it is and the location it
/// is bound for. The prefab itself has the ID -1.
/// </summary>
public class HelicopterData : MonoBehaviour
{
	public string	m_niceName = string.Empty;
	public string	m_modelName = string.Empty;
	public int		m_capacity = 4;
	public float	m_maxFuel = 1.0f;
	public float	m_maxFirepower = 1.0f;

	// State
	public float	m_fuel;
	public Vector3	m_currentCoords;
	public int		m_locationID = -1;		// The location it is bound for

	int		m_id = -1;
	string	m_equipmentID = string.Empty;
	int		m_outpostLocationID = -1;
	string	m_squadName = string.Empty;

	public void Init(int id, string equipmentID, int outpostLocationID, string squadName)
	{
		m_id = id;
		m_equipmentID = equipmentID;
		m_outpostLocationID = outpostLocationID;
		m_squadName = squadName;
		m_fuel = m_maxFuel;
		m_currentCoords = GlobeDataController.Instance().GetLocationData(outpostLocationID).GetCoords();
	}

	public int GetID()
	{
		return m_id;
	}

	public string GetEquipmentID()
	{
		return m_equipmentID;
	}

	public int GetOutpostLocationID()
	{
		return m_outpostLocationID;
	}

	public string GetSquadName()
	{
		return m_squadName;
	}

	public Vector3 GetCurrentCoords()
	{
		return m_currentCoords;
	}

	public float GetFuel()
	{
		return m_fuel;
	}

	public float GetMaxFirepower()
	{
		return m_maxFirepower;
	}

	/// <summary>
	/// The maximum, for the share of its seats the squad on board fills.
	/// </summary>
	public float GetFirepower()
	{
		return m_maxFirepower * SoldierRoster.Instance().GetNumSoldiersOnHelicopter(m_id) / m_capacity;
	}

	public bool IsAtLocation()
	{
		return m_locationID != -1 && m_currentCoords == GlobeDataController.Instance().GetLocationData(m_locationID).GetCoords();
	}
}
