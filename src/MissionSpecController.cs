using UnityEngine;

/// <summary>
/// The level spec prefab each game mode starts from (found by the spec's m_ModeType).
/// </summary>
public class MissionSpecController : MonoBehaviour
{
	public LevelSpec[] m_specs = new LevelSpec[0];

	static MissionSpecController g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static MissionSpecController Instance()
	{
		return g_instance;
	}

	public LevelSpec GetSpecForMode(eMode mode)
	{
		foreach (LevelSpec spec in m_specs)
		{
			if (spec.m_ModeType == mode)
			{
				return spec;
			}
		}
		return null;
	}
}
