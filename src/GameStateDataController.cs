using UnityEngine;

/// <summary>
/// The state of the campaign: whether a stage is being played and whether it is the tutorial.
/// </summary>
public class GameStateDataController : MonoBehaviour
{
	public bool m_stageInProgress = false;
	public bool m_tutorial = false;
	public int m_currentStageIndex = 0;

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
}
