/// <summary>
/// Search and rescue: the share of the civilians brought back.
/// </summary>
public class RescueResults : ModeResults
{
	public int m_numSaved;
	public int m_numCivilians;

	public RescueResults(int numSaved, int numCivilians)
	{
		m_numSaved = numSaved;
		m_numCivilians = numCivilians;
	}

	public override float GetRewardPercentage()
	{
		return m_numCivilians > 0 ? (float)m_numSaved / m_numCivilians : 0f;
	}
}
