using UnityEngine;

/// <summary>
/// A soldier of the squad in a mission: the roster soldier it plays and the damage it has dealt.
/// Instance is the soldier that woke last.
/// </summary>
public class LocalPlayer : MonoBehaviour
{
	public SoldierData m_soldierData = null;
	public float m_totalDamageCausedToEnemies = 0f;

	static LocalPlayer g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static LocalPlayer Instance()
	{
		return g_instance;
	}

	public SoldierData GetSoldierData()
	{
		return m_soldierData;
	}

	public float GetTotalDamageCausedToEnemies()
	{
		return m_totalDamageCausedToEnemies;
	}
}
