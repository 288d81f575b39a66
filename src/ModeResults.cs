/// <summary>
/// The outcome of a game mode. Each mode gives the share of its goal it reached; a full share is a
/// success, none a failure, and in between a partial success, except that an unlock mission must be
/// completed in full.
/// </summary>
public abstract class ModeResults
{
	public abstract float GetRewardPercentage();

	public eModeResult GetResult(bool isUnlockMission)
	{
		float percentage = GetRewardPercentage();
		if (percentage >= 1f)
		{
			return eModeResult.SUCCESS;
		}
		if (percentage <= 0f || isUnlockMission)
		{
			return eModeResult.FAILED;
		}
		return eModeResult.PARTIAL_SUCCESS;
	}

	/// <summary>
	/// An extracted team that did not fail is paid its share of the mission's rewards.
	/// </summary>
	public void ApplyResults(bool teamExtracted)
	{
		CurrentMissionSetup mission = CurrentMissionSetup.Instance();
		if (teamExtracted && mission.m_rewards != null && GetResult(mission.IsUnlockMission()) != eModeResult.FAILED)
		{
			new MissionRewards(mission.m_rewards, GetRewardPercentage()).Award();
		}
	}
}
