using UnityEngine;

/// <summary>
/// The state of the campaign: whether a stage is being played and whether it is the tutorial,
/// which stage is played and how far the stages are unlocked.
/// </summary>
public class GameStateDataController : MonoBehaviour
{
	public bool m_stageInProgress = false;
	public bool m_tutorial = false;
	public int m_currentStageIndex = 0;
	public int m_unlockedStageIndex = 0;

	static GameStateDataController g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static GameStateDataController Instance()
	{
		return g_instance;
	}

	public bool IsStageInProgress()
	{
		return m_stageInProgress;
	}

	public bool IsTutorial()
	{
		return m_tutorial;
	}

	public int GetCurrentStageIndex()
	{
		return m_currentStageIndex;
	}

	public int GetUnlockedStageIndex()
	{
		return m_unlockedStageIndex;
	}

	/// <summary>
	/// Broadcast when the campaign begins after the tutorial mission: the meta-game tutorial starts,
	/// its widget showing if the front end is up.
	/// </summary>
	void OnStartMetaGameTutorial()
	{
		m_tutorial = true;
		if (MetaGameTutorialWidget.Instance() != null)
		{
			MetaGameTutorialWidget.Instance().gameObject.SetActiveRecursively(true);
		}
	}
}
