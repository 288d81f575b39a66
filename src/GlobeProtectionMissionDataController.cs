/*
 * Protection missions are not stored: each call filters GlobeDataController's locations on
 * IsProtectionMission again, so counts and indexes always follow the current location state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The protection missions under way: the locations designated as strategic.
/// </summary>
public class GlobeProtectionMissionDataController : MonoBehaviour
{
	static GlobeProtectionMissionDataController	g_instance = null;

	public static GlobeProtectionMissionDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	List<GlobeLocationData> GetActiveMissions()
	{
		return GlobeDataController.Instance().GetLocations().FindAll(l => l.IsProtectionMission());
	}

	public int GetNumActiveMissions()
	{
		return GetActiveMissions().Count;
	}

	/// <summary>
	/// index counts within the filtered list, from 0 to GetNumActiveMissions() - 1.
	/// </summary>
	public GlobeLocationData GetActiveMission(int index)
	{
		return GetActiveMissions()[index];
	}
}
