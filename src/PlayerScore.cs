using UnityEngine;

/// <summary>
/// The XP the squad collects in a mission, shared out between the soldiers when it ends.
/// </summary>
public class PlayerScore : MonoBehaviour
{
	public int m_collectedXP = 0;

	static PlayerScore g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static PlayerScore Instance()
	{
		return g_instance;
	}

	public int GetCollectedXP()
	{
		return m_collectedXP;
	}
}
