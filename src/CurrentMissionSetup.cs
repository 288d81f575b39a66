using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mission being set up or played: location, mode, the level spec built for it, the squad and
/// the rewards on offer. Finish clears it once the results are applied.
/// </summary>
public class CurrentMissionSetup : MonoBehaviour
{
	public MissionRewards m_rewards = null;

	int m_locationID;
	eMode m_mode;
	LevelSpec m_levelSpec = null;
	List<SoldierData> m_soldiers = new List<SoldierData>();

	static CurrentMissionSetup g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static CurrentMissionSetup Instance()
	{
		return g_instance;
	}

	public void AddSoldier(SoldierData soldier)
	{
		m_soldiers.Add(soldier);
	}

	/// <summary>
	/// The mode's spec is copied (kept under this object), so what this mission changes in it leaves
	/// the spec alone; the copy an earlier call made goes. Any extra enemy types are added to the copy.
	/// Counts a play of the mode.
	/// </summary>
	public void Init(int stage, int locationID, eLocale locale, eMode mode, eTimeOfDay timeOfDay, LevelSpec spec, float difficultyScale, MissionRewards rewards, LevelSpec.EnemyCreationSpec[] enemies)
	{
		m_locationID = locationID;
		m_mode = mode;
		m_rewards = rewards;
		if (m_levelSpec != null)
		{
			Destroy(m_levelSpec.gameObject);
		}
		m_levelSpec = Instantiate(spec) as LevelSpec;
		m_levelSpec.transform.parent = transform;
		m_levelSpec.m_ModeType = mode;
		m_levelSpec.m_difficultyScale = difficultyScale;
		if (enemies != null)
		{
			foreach (LevelSpec.EnemyCreationSpec enemy in enemies)
			{
				m_levelSpec.AddEnemyType(enemy.m_enemySpec, enemy.m_maxCoverage);
			}
		}
		PlayerData15.Instance().AddPlay(mode);
	}

	public LevelSpec GetLevelSpec()
	{
		return m_levelSpec;
	}

	public GlobeLocationData GetLocation()
	{
		return GlobeDataController.Instance().GetLocationData(m_locationID);
	}

	public eMode GetMode()
	{
		return m_mode;
	}

	public bool IsUnlockMission()
	{
		return m_rewards != null && m_rewards.IsUnlockMission();
	}

	public void RestartMission()
	{
		FlowController.Instance().LoadMission();
	}

	public void OnQuitMission()
	{
		Debug.Log("Mission quit: " + m_mode);
		Finish();
	}

	public void Finish()
	{
		Destroy(m_levelSpec.gameObject);
		m_levelSpec = null;
		m_rewards = null;
		m_soldiers.Clear();
	}
}
