using UnityEngine;

/// <summary>
/// A side mission (a contract): its brief, and while it is offered, its location and the time left
/// to take it on (game seconds; below zero once run out).
/// </summary>
public class GlobeSideMissionData : MonoBehaviour
{
	public string	m_description = string.Empty;
	public MissionRewards	m_rewards = new MissionRewards();

	// State
	public int		m_locationID = -1;		// -1 while not offered
	public float	m_remainingTime;

	public string GetDescription()
	{
		return m_description;
	}

	public int GetLocationID()
	{
		return m_locationID;
	}

	public float GetRemainingTime()
	{
		return m_remainingTime;
	}

	void OnApplyTimeLapse(float dt)
	{
		if (m_locationID != -1)
		{
			m_remainingTime -= dt;
		}
	}
}
