/*
 * On start, marks the tutorial as played and switches to front-end music; skipping or finishing
 * starts the meta-game tutorial and loads the front end at soldier select.
 */
using UnityEngine;

public class PostMissionStoryScreen : MonoBehaviour
{
	private void Start()
	{
		PettyData.Instance().m_playedThroughTutorial = true;
		MusicManager.Instance().OnEnteredFrontEnd();
	}

	private void OnSkipClicked()
	{
		Finished();
	}

	public void Finished()
	{
		GameStateDataController.Instance().BroadcastMessage("OnStartMetaGameTutorial");
		FlowController.Instance().LoadFrontEnd(upgradeToSoldierSelect: true);
	}
}
