/*
 * When shown, runs a coroutine that builds the mission rewards, scaled by the reward percentage,
 * if the setup has any. It passes them to the MissionRewardsWidget along with whether the mission
 * did not fail. It then waits frame by frame until the widget finishes, deactivates this panel and
 * tells the results screen.
 */
using System.Collections;
using UnityEngine;

public class RewardsPanel : MonoBehaviour
{
	public float m_warPointsTime = 2f;

	private void OnShow(ResultsScreen15 resultsScreen)
	{
		StartCoroutine(ShowResults(resultsScreen));
	}

	private IEnumerator ShowResults(ResultsScreen15 resultsScreen)
	{
		MissionRewardsWidget rewardsWidget = gameObject.GetComponent<MissionRewardsWidget>();
		ModeResults results = CurrentMissionResults.Instance().m_modeResults;
		float rewardPercentage = results.GetRewardPercentage();
		MissionRewards rewards = null;
		bool isUnlockMission = false;
		if (CurrentMissionSetup.Instance().m_rewards != null)
		{
			rewards = new MissionRewards(CurrentMissionSetup.Instance().m_rewards, rewardPercentage);
			// With no setup rewards, rewards stays null and the result is judged as a non-unlock
			// mission.
			isUnlockMission = rewards.IsUnlockMission();
		}
		rewardsWidget.Go(resultsScreen, rewards, results.GetResult(isUnlockMission) != eModeResult.FAILED);
		while (!rewardsWidget.IsFinished())
		{
			yield return 0;
		}
		gameObject.SetActiveRecursively(false);
		resultsScreen.PanelFinished();
	}
}
