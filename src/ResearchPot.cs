using UnityEngine;

/// <summary>
/// Research points given by each research pickup in a mission.
/// </summary>
public class ResearchPot : MonoBehaviour
{
	public int m_researchPointsPerPickup = 10;

	static ResearchPot g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static ResearchPot Instance()
	{
		return g_instance;
	}
}
