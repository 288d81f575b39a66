/// <summary>
/// Repair: the share of the installations repaired.
/// </summary>
public class RepairResults : ModeResults
{
	public int m_numRepaired;
	public int m_numInstallations;

	public override float GetRewardPercentage()
	{
		return m_numInstallations > 0 ? (float)m_numRepaired / m_numInstallations : 0f;
	}
}
