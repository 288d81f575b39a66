/// <summary>
/// Extermination: the share of the area cleared, and the war points won doing it.
/// </summary>
public class ExterminationResults : ModeResults
{
	public int m_warPoints;
	public float m_percentageCleared;

	public override float GetRewardPercentage()
	{
		return m_percentageCleared;
	}
}
