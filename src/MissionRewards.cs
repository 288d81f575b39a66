/// <summary>
/// What a mission pays out, and for an unlock mission the item it unlocks. The share a result
/// earned is built from the full rewards.
/// </summary>
[System.Serializable]
public class MissionRewards
{
	public int	m_credits;
	public int	m_researchPoints;
	public int	m_zomberries;
	public string	m_unlock = string.Empty;

	public MissionRewards()
	{
	}

	/// <summary>
	/// The amounts are scaled by the percentage (0 - 1) and rounded down; the unlock is kept.
	/// </summary>
	public MissionRewards(MissionRewards rewards, float percentage)
	{
		m_credits = (int)(rewards.m_credits * percentage);
		m_researchPoints = (int)(rewards.m_researchPoints * percentage);
		m_zomberries = (int)(rewards.m_zomberries * percentage);
		m_unlock = rewards.m_unlock;
	}

	public bool IsUnlockMission()
	{
		return !string.IsNullOrEmpty(m_unlock);
	}

	public void Award()
	{
		PlayerData15.Instance().AwardCredits(m_credits);
		PlayerData15.Instance().AwardResearchPoints(m_researchPoints);
		PlayerData15.Instance().AwardZomberries(m_zomberries, "MissionReward");
	}
}
