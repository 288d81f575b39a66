/*
 * Missions are gathered once in Awake, so GetMissionSpec works only after it; the offered list is
 * rebuilt by filtering on each call, so an active index holds only until a mission's location ID
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The side missions (the GlobeSideMissionData under it, each ID its index) and those on offer.
/// </summary>
public class GlobeSideMissionDataController : MonoBehaviour
{
	static GlobeSideMissionDataController	g_instance = null;

	GlobeSideMissionData[]	m_missions;

	public static GlobeSideMissionDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
		// Inactive children count too; their order here fixes each mission's ID.
		m_missions = gameObject.GetComponentsInChildren<GlobeSideMissionData>(true);
	}

	public GlobeSideMissionData GetMissionSpec(int id)
	{
		return m_missions[id];
	}

	List<GlobeSideMissionData> GetActiveMissions()
	{
		return new List<GlobeSideMissionData>(m_missions).FindAll(m => m.GetLocationID() != -1);
	}

	public int GetNumActiveMissions()
	{
		return GetActiveMissions().Count;
	}

	public GlobeSideMissionData GetActiveMission(int index)
	{
		return GetActiveMissions()[index];
	}
}
