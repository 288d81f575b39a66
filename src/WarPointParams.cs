using UnityEngine;

/// <summary>
/// War points given by each war point pickup in a mission.
/// </summary>
public class WarPointParams : MonoBehaviour
{
	public int m_warPointsPerPickup = 10;

	static WarPointParams g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static WarPointParams Instance()
	{
		return g_instance;
	}
}
