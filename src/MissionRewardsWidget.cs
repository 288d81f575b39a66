using UnityEngine;

/// <summary>
/// Shows what a mission earned (nothing when not earned), one label for each currency, for
/// m_showTime seconds.
/// </summary>
public class MissionRewardsWidget : MonoBehaviour
{
	public float m_showTime = 2f;

	float m_finishTime = -1f;

	public void Go(ResultsScreen15 resultsScreen, MissionRewards rewards, bool earned)
	{
		if (!earned || rewards == null)
		{
			rewards = new MissionRewards();
		}
		GameObjectUtils.GetChildComponent<UILabel>(transform, "CreditsLabel").text = NGUIUtils.GetNiceCredits(rewards.m_credits);
		GameObjectUtils.GetChildComponent<UILabel>(transform, "ResearchPointsLabel").text = "" + rewards.m_researchPoints;
		GameObjectUtils.GetChildComponent<UILabel>(transform, "ZomberriesLabel").text = "" + rewards.m_zomberries;
		m_finishTime = Time.time + m_showTime;
	}

	public bool IsFinished()
	{
		return m_finishTime >= 0f && Time.time >= m_finishTime;
	}
}
