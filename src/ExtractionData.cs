using UnityEngine;

/// <summary>
/// The campaign's stages: LoadNewStage makes a stage the one being played.
/// </summary>
public class ExtractionData : MonoBehaviour
{
	private static ExtractionData g_instance = null;

	public static ExtractionData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void LoadNewStage(int stageIndex)
	{
		GameStateDataController.Instance().m_currentStageIndex = stageIndex;
		GameStateDataController.Instance().m_stageInProgress = true;
		Debug.Log("ExtractionData: stage " + stageIndex + " started");
	}
}
