using UnityEngine;

/// <summary>
/// Lists what a mission pays out, one label for each currency.
/// </summary>
public class MissionRewardsDetailsWidget : MonoBehaviour
{
	public void Init(MissionRewards rewards)
	{
		GameObjectUtils.GetChildComponent<UILabel>(transform, "CreditsLabel").text = NGUIUtils.GetNiceCredits(rewards.m_credits);
		GameObjectUtils.GetChildComponent<UILabel>(transform, "ResearchPointsLabel").text = "" + rewards.m_researchPoints;
		GameObjectUtils.GetChildComponent<UILabel>(transform, "ZomberriesLabel").text = "" + rewards.m_zomberries;
	}
}
