using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's helicopters. Creating and removing one sends OnHelicopterCreated and
/// OnHelicopterRemoved (with the helicopter); a profile reset removes them all.
/// </summary>
public class HelicopterDataController : MonoBehaviour
{
	static HelicopterDataController	g_instance = null;

	public string[]			m_squadNames = new string[] { "Alpha Squad", "Bravo Squad", "Charlie Squad", "Delta Squad", "Echo Squad", "Foxtrot Squad" };

	List<HelicopterData>	m_helicopters = new List<HelicopterData>();
	int						m_nextID = 0;

	public static HelicopterDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public int GetNumHelicopters()
	{
		return m_helicopters.Count;
	}

	public HelicopterData GetHelicopterByIndex(int index)
	{
		return m_helicopters[index];
	}

	public HelicopterData GetHelicopter(int id)
	{
		return m_helicopters.Find(h => h.GetID() == id);
	}

	/// <summary>
	/// A new helicopter from the prefab, kept at the outpost's location.
	/// </summary>
	public HelicopterData CreateHelicopter(GameObject prefab, string equipmentID, int outpostLocationID)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		HelicopterData helicopter = go.GetComponent<HelicopterData>();
		helicopter.Init(m_nextID, equipmentID, outpostLocationID, m_squadNames[m_nextID % m_squadNames.Length]);
		m_nextID++;
		m_helicopters.Add(helicopter);
		SigslotController.SendSignal("OnHelicopterCreated", helicopter);
		return helicopter;
	}

	public void RemoveHelicopter(HelicopterData helicopter)
	{
		m_helicopters.Remove(helicopter);
		SigslotController.SendSignal("OnHelicopterRemoved", helicopter);
		Object.Destroy(helicopter.gameObject);
	}

	void OnResetProfile()
	{
		foreach (HelicopterData helicopter in m_helicopters)
		{
			Object.Destroy(helicopter.gameObject);
		}
		m_helicopters.Clear();
		m_nextID = 0;
	}
}
