/*
 * Keeps the player's helicopters as prefab copies parented under the controller, each with a
 * sequential ID and a squad name. SigslotController signals announce creation and removal. Loading
 * clears everything first, then rebuilds each helicopter through CreateHelicopter, so the creation
 * signal fires again for each one.
 */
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
		// The squad name comes from the ID modulo the six names: ID 0 gives Alpha Squad, 5 gives
		// Foxtrot Squad and 7 gives Bravo Squad.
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
		// The signal goes out before Destroy, and Unity destroys objects only at the end of the
		// frame, so listeners can still read the helicopter.
		Object.Destroy(helicopter.gameObject);
	}

	void OnResetProfile()
	{
		foreach (HelicopterData helicopter in m_helicopters)
		{
			Object.Destroy(helicopter.gameObject);
		}
		m_helicopters.Clear();
		// IDs start again from 0 after a reset.
		m_nextID = 0;
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath("Helicopters");
		profile.AddValue("numHelicopters", m_helicopters.Count, typeof(int));
		for (int i = 0; i < m_helicopters.Count; ++i)
		{
			profile.PushPath("Helicopter" + i);
			profile.AddValue("m_id", m_helicopters[i].GetID(), typeof(int));
			profile.AddValue("m_equipmentID", m_helicopters[i].GetEquipmentID(), typeof(string));
			profile.AddValue("m_outpostLocationID", m_helicopters[i].GetOutpostLocationID(), typeof(int));
			profile.SerialiseValue("m_locationID", ref m_helicopters[i].m_locationID);
			profile.PopPath();
		}
		profile.SerialiseValue("m_nextID", ref m_nextID);
		profile.PopPath();
	}

	/// <summary>
	/// Each helicopter is made again from its equipment's prefab under its saved ID.
	/// </summary>
	void OnLoadProfile(LoadProfileUtil profile)
	{
		OnResetProfile();
		profile.PushPath("Helicopters");
		int numHelicopters = (int)profile.GetValue("numHelicopters", typeof(int), 0);
		for (int i = 0; i < numHelicopters; ++i)
		{
			profile.PushPath("Helicopter" + i);
			// m_nextID is set to the saved ID so CreateHelicopter gives the helicopter that same
			// ID; CreateHelicopter then increments it, and the saved m_nextID read after the loop
			// replaces that value.
			m_nextID = (int)profile.GetValue("m_id", typeof(int));
			string equipmentID = (string)profile.GetValue("m_equipmentID", typeof(string));
			// The saved equipment ID must still resolve in EquipmentDatabase to equipment that has
			// HelicopterEquipment, because its prefab is taken from there.
			GameObject prefab = EquipmentDatabase.Instance().FindEquipment(equipmentID).GetComponent<HelicopterEquipment>().m_helicopterDataPrefab;
			HelicopterData helicopter = CreateHelicopter(prefab, equipmentID, (int)profile.GetValue("m_outpostLocationID", typeof(int)));
			profile.SerialiseValue("m_locationID", ref helicopter.m_locationID);
			profile.PopPath();
		}
		profile.SerialiseValue("m_nextID", ref m_nextID);
		profile.PopPath();
	}
}
