/// <summary>
/// What a mission pays out.
/// </summary>
[System.Serializable]
public class MissionRewards
{
	public int	m_credits;
	public int	m_researchPoints;
	public int	m_zomberries;
}
