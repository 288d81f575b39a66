using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One location on the globe (it sits on the globe's surface) and its own state: population,
/// infection, links to its neighbours, evacuation, outbreak, protection and side missions, payday,
/// the helicopter bound for it and its ZomPod. GlobeDataController gives it its ID.
/// </summary>
public class GlobeLocationData : MonoBehaviour
{
	public string	m_locationName = string.Empty;
	public float	m_startPopulation = 1.0f;
	public bool		m_hasZomPod;

	// State
	public int		m_id = -1;
	public float	m_population = 1.0f;			// Share of the start population still alive (0 - 1)
	public float	m_infectionLevel;				// 0 is clean
	public bool		m_isEvacuating;
	public bool		m_isOutbreakWaiting;
	public bool		m_isOutbreaking;
	public bool		m_isProtectionMission;
	public float	m_protectionMissionTime;		// Seconds it must still be kept clean; payday when run out
	public int		m_sideMissionID = -1;
	public int		m_helicopterID = -1;			// The helicopter on route to or at this location

	List<GlobeLocationLink> m_links = new List<GlobeLocationLink>();

	public GlobeLocationData GetData()
	{
		return this;
	}

	public int GetID()
	{
		return m_id;
	}

	public string GetLocationName()
	{
		return m_locationName;
	}

	public Vector3 GetCoords()
	{
		return transform.position;
	}

	public float GetCurrentPopulation()
	{
		return m_population;
	}

	public float GetInfectionLevel()
	{
		return m_infectionLevel;
	}

	public bool IsInfected()
	{
		return m_infectionLevel > 0.0f;
	}

	public void AddLink(GlobeLocationLink link)
	{
		m_links.Add(link);
	}

	public int GetNumLinks()
	{
		return m_links.Count;
	}

	GlobeLocationData GetNeighbour(GlobeLocationLink link)
	{
		return link.m_locationA == this ? link.m_locationB : link.m_locationA;
	}

	public int GetNumInfectedNeighbours()
	{
		int num = 0;
		foreach (GlobeLocationLink link in m_links)
		{
			if (GetNeighbour(link).IsInfected())
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// How far along its links the infection has come towards this location (0 - 1).
	/// </summary>
	public float GetMaxIncomingLinkInfection()
	{
		float max = 0.0f;
		foreach (GlobeLocationLink link in m_links)
		{
			max = Mathf.Max(max, link.m_locationA == this ? link.m_infectionLevelB : link.m_infectionLevelA);
		}
		return max;
	}

	/// <summary>
	/// Its infection is fed by a ZomPod: it has one, or is joined to one through infected
	/// neighbours.
	/// </summary>
	public bool IsAttachedToZomPod()
	{
		List<GlobeLocationData> open = new List<GlobeLocationData>();
		open.Add(this);
		for (int i = 0; i < open.Count; i++)
		{
			if (open[i].m_hasZomPod)
			{
				return true;
			}
			foreach (GlobeLocationLink link in open[i].m_links)
			{
				GlobeLocationData neighbour = open[i].GetNeighbour(link);
				if (neighbour.IsInfected() && !open.Contains(neighbour))
				{
					open.Add(neighbour);
				}
			}
		}
		return false;
	}

	public bool IsEvacuating()
	{
		return m_isEvacuating;
	}

	public bool IsOutbreakWaiting()
	{
		return m_isOutbreakWaiting;
	}

	public bool IsOutbreaking()
	{
		return m_isOutbreaking;
	}

	public bool IsProtectionMission()
	{
		return m_isProtectionMission;
	}

	public float GetProtectionMissionTime()
	{
		return m_protectionMissionTime;
	}

	public bool IsPaydayReady()
	{
		return m_isProtectionMission && m_protectionMissionTime <= 0.0f;
	}

	public bool IsSideMissionLocation()
	{
		return m_sideMissionID != -1;
	}

	public int GetSideMissionID()
	{
		return m_sideMissionID;
	}

	public int GetHelicopterID()
	{
		return m_helicopterID;
	}

	public bool IsHelicopterOnRoute()
	{
		return m_helicopterID != -1;
	}

	/// <summary>
	/// The mission fought here is over: its contract is done.
	/// </summary>
	public void MissionFinished()
	{
		if (IsSideMissionLocation())
		{
			GlobeSideMissionDataController.Instance().GetMissionSpec(m_sideMissionID).m_locationID = -1;
			m_sideMissionID = -1;
		}
	}

	void OnApplyTimeLapse(float dt)
	{
		// The strategic location counts down only while it is kept clean.
		if (m_isProtectionMission && !IsInfected() && m_protectionMissionTime > 0.0f)
		{
			m_protectionMissionTime -= dt;
		}
	}
}
