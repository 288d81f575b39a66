/*
 * Creates, finds, counts, removes, saves and loads the player's soldiers, each a child GameObject
 * carrying SoldierData. m_nextID stays above every ID used so far, so a soldier created with -1
 * never gets an ID already taken. On load the roster is emptied, then each soldier is recreated
 * from its saved name, level and ID and reads its remaining fields itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's soldiers, each a GameObject with SoldierData under the roster, named after the
/// soldier. Saved and loaded with the profile.
/// </summary>
public class SoldierRoster : MonoBehaviour
{
	public List<SoldierData>	m_soldiers = new List<SoldierData>();

	int		m_nextID = 0;

	static SoldierRoster	g_instance = null;
	public static SoldierRoster Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// An id of -1 takes the next free id.
	/// </summary>
	public SoldierData CreateNewSoldier(int level, int id)
	{
		if (id == -1)
		{
			id = m_nextID;
		}
		// The default name is "Soldier " plus the ID, e.g. "Soldier 3".
		return CreateNewSoldier("Soldier " + id, level, id);
	}

	public SoldierData CreateNewSoldier(string soldierName, int level, int id)
	{
		if (id == -1)
		{
			id = m_nextID;
		}
		// Explicit IDs move the counter too: creating ID 5 in an empty roster makes the next
		// automatic ID 6, while lower IDs leave it as it is.
		m_nextID = Mathf.Max(m_nextID, id + 1);

		GameObject go = new GameObject(soldierName);
		go.transform.parent = transform;
		SoldierData soldier = go.AddComponent<SoldierData>();
		soldier.Init(level, id);
		m_soldiers.Add(soldier);
		return soldier;
	}

	public SoldierData FindSoldierByName(string soldierName)
	{
		foreach (SoldierData soldier in m_soldiers)
		{
			// Returns the first match by GameObject name; names may repeat, and later soldiers
			// with the same name are never returned.
			if (soldier.GetName() == soldierName)
			{
				return soldier;
			}
		}
		return null;
	}

	public int GetNumSoldiersOnHelicopter(int helicopterID)
	{
		int numSoldiers = 0;
		foreach (SoldierData soldier in m_soldiers)
		{
			// Soldiers on no helicopter have ID -1, so passing -1 counts them.
			if (soldier.GetHelicopterID() == helicopterID)
			{
				numSoldiers++;
			}
		}
		return numSoldiers;
	}

	public void SoldierKilled(SoldierData soldier)
	{
		m_soldiers.Remove(soldier);
		Destroy(soldier.gameObject);
	}

	void RemoveAll()
	{
		foreach (SoldierData soldier in m_soldiers)
		{
			Destroy(soldier.gameObject);
		}
		m_soldiers.Clear();
		m_nextID = 0;
	}

	void OnResetProfile()
	{
		RemoveAll();
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath("SoldierRoster");
		profile.AddValue("numSoldiers", m_soldiers.Count, typeof(int));
		for (int i = 0; i < m_soldiers.Count; ++i)
		{
			profile.PushPath("Soldier" + i);
			m_soldiers[i].Save(profile);
			profile.PopPath();
		}
		profile.PopPath();
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		RemoveAll();
		profile.PushPath("SoldierRoster");
		int numSoldiers = (int)profile.GetValue("numSoldiers", typeof(int), 0);
		for (int i = 0; i < numSoldiers; ++i)
		{
			profile.PushPath("Soldier" + i);
			SoldierData soldier = CreateNewSoldier((string)profile.GetValue("name", typeof(string)), (int)profile.GetValue("m_level", typeof(int)), (int)profile.GetValue("m_id", typeof(int)));
			soldier.Load(profile);
			profile.PopPath();
		}
		profile.PopPath();
	}
}
