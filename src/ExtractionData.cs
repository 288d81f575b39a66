using UnityEngine;

/// <summary>
/// The campaign's stages: LoadNewStage makes a stage the one being played and starts its scenario
/// afresh (OnResetScenario, then OnStartScenario, to the scene's objects).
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
		foreach (string message in new string[] { "OnResetScenario", "OnStartScenario" })
		{
			foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
			{
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
		Debug.Log("ExtractionData: stage " + stageIndex + " started");
	}
}
