using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the globe's locations (the GlobeLocationData under it, each given its index as ID) and the
/// world population they add up to.
/// </summary>
public class GlobeDataController : MonoBehaviour
{
	static GlobeDataController	g_instance = null;

	List<GlobeLocationData>		m_locations;

	public static GlobeDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
		m_locations = new List<GlobeLocationData>(gameObject.GetComponentsInChildren<GlobeLocationData>(true));
		for (int i = 0; i < m_locations.Count; i++)
		{
			m_locations[i].m_id = i;
		}
	}

	public List<GlobeLocationData> GetLocations()
	{
		return m_locations;
	}

	public GlobeLocationData GetLocationData(int id)
	{
		return m_locations[id];
	}

	public float GetGlobalPopulation()
	{
		float population = 0.0f;
		foreach (GlobeLocationData location in m_locations)
		{
			population += location.m_startPopulation * location.GetCurrentPopulation();
		}
		return population;
	}

	public float GetGlobalStartPopulation()
	{
		float population = 0.0f;
		foreach (GlobeLocationData location in m_locations)
		{
			population += location.m_startPopulation;
		}
		return population;
	}
}
