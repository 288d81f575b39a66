using UnityEngine;

/// <summary>
/// A recruit's entry in the squad list: a soldier of the given level who can be taken on.
/// </summary>
public class SquadSelectRecruitItem : MonoBehaviour
{
	public int	m_level = 1;

	public int GetLevel()
	{
		return m_level;
	}
}
