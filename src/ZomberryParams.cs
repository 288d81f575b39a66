using UnityEngine;

/// <summary>
/// Zomberry (gold) prices: finishing research at once, by depth in the research trees, filling the
/// acceleration bar and finishing a tower build.
/// </summary>
public class ZomberryParams : MonoBehaviour
{
	public NormalisedAnimationCurve	m_unlockCostPerWeapon = new NormalisedAnimationCurve { m_maxX = 10.0f, m_minY = 5.0f, m_maxY = 60.0f };
	public NormalisedAnimationCurve	m_upgradeEquipmentPerUnlock = new NormalisedAnimationCurve { m_maxX = 20.0f, m_minY = 1.0f, m_maxY = 30.0f };
	public int						m_fillAccelerationBarCost = 5;
	public int						m_towerBuildCost = 10;

	static ZomberryParams	g_instance = null;
	public static ZomberryParams Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public int GetUnlockWeaponCost(int weaponNumber)
	{
		return (int)m_unlockCostPerWeapon.Evaluate((float)weaponNumber);
	}

	public int GetUpgradeEquipmentCost(int unlockNumber)
	{
		return (int)m_upgradeEquipmentPerUnlock.Evaluate((float)unlockNumber);
	}

	public int GetTowerBuildCost()
	{
		return m_towerBuildCost;
	}
}
