using UnityEngine;

/// <summary>
/// Research point costs and research times, by depth in the research trees: weapon unlocks by the
/// number of weapons unlocked along the path, upgrades by the number of upgrades.
/// </summary>
public class ResearchParams : MonoBehaviour
{
	public NormalisedAnimationCurve	m_researchPointsPerWeaponUnlock = new NormalisedAnimationCurve { m_maxX = 10.0f, m_minY = 200.0f, m_maxY = 3000.0f };
	public NormalisedAnimationCurve	m_researchPointsPerUpgrade = new NormalisedAnimationCurve { m_maxX = 20.0f, m_minY = 50.0f, m_maxY = 1000.0f };
	public NormalisedAnimationCurve	m_minutesToWeaponUnlock = new NormalisedAnimationCurve { m_maxX = 10.0f, m_minY = 30.0f, m_maxY = 1440.0f };
	public NormalisedAnimationCurve	m_minutesToUpgrade = new NormalisedAnimationCurve { m_maxX = 20.0f, m_minY = 5.0f, m_maxY = 480.0f };

	static ResearchParams	g_instance = null;
	public static ResearchParams Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public int GetResearchPointsForWeaponUnlock(int weaponNumber)
	{
		return (int)m_researchPointsPerWeaponUnlock.Evaluate((float)weaponNumber);
	}

	public int GetResearchPointsForUpgrade(int unlockNumber)
	{
		return (int)m_researchPointsPerUpgrade.Evaluate((float)unlockNumber);
	}

	public int GetMinutesForWeaponUnlock(int weaponNumber)
	{
		return (int)m_minutesToWeaponUnlock.Evaluate((float)weaponNumber);
	}

	public int GetMinutesForUpgrade(int unlockNumber)
	{
		return (int)m_minutesToUpgrade.Evaluate((float)unlockNumber);
	}
}
