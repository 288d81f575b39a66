using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The globe's outbreaks: locations where one is in progress, and locations where one is waiting to
/// break out (potential outbreaks).
/// </summary>
public class OutbreakDataController : MonoBehaviour
{
	static OutbreakDataController	g_instance = null;

	public static OutbreakDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	List<GlobeLocationData> FindLocations(bool outbreaking)
	{
		return GlobeDataController.Instance().GetLocations().FindAll(l => outbreaking ? l.IsOutbreaking() : l.IsOutbreakWaiting());
	}

	public bool IsOutbreakInProgress()
	{
		return GetNumOutbreakingLocations() > 0;
	}

	public int GetNumOutbreakingLocations()
	{
		return FindLocations(true).Count;
	}

	public GlobeLocationData GetOutbreakingLocation(int index)
	{
		return FindLocations(true)[index];
	}

	public int GetNumPotentialOutbreakLocations()
	{
		return FindLocations(false).Count;
	}

	public GlobeLocationData GetPotentialOutbreakLocation(int index)
	{
		return FindLocations(false)[index];
	}
}
