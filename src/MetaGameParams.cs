using UnityEngine;

/// <summary>
/// Credits given by each credit pickup in a mission.
/// </summary>
public class MetaGameParams : MonoBehaviour
{
	public int m_creditsPerPickup = 50;

	static MetaGameParams g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static MetaGameParams Instance()
	{
		return g_instance;
	}
}
