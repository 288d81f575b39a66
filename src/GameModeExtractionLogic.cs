using UnityEngine;

/// <summary>
/// The extraction: once called, the helicopter lands at the active ExtractionArea after its flight
/// time and takes off as soon as the player and every living soldier are in the area. When time is
/// up first, the squad is left behind.
/// </summary>
public class GameModeExtractionLogic : MonoBehaviour
{
	public float m_helicopterFlightTime = 30f;

	bool m_extractionCalled = false;
	float m_landingTime = 0f;
	float m_takeOffTime = -1f;
	bool m_everyoneInChopper = false;
	bool m_timeUp = false;

	void Update()
	{
		if (!m_extractionCalled || m_timeUp || HasHelicopterTakenOff() || Time.time < m_landingTime || !IsPlayerInArea())
		{
			return;
		}
		LocalSoldierController squad = LocalSoldierController.Instance();
		if (squad.AreAllDead())
		{
			return;
		}
		for (int i = 0; i < squad.GetNumSoldiers(); i++)
		{
			if (squad.GetSoldierHealth(i).GetHealth() > 0f && !GetArea().IsInside(squad.GetSoldier(i).gameObject))
			{
				return;
			}
		}
		m_everyoneInChopper = true;
		m_takeOffTime = Time.time;
	}

	ExtractionArea GetArea()
	{
		return FindObjectOfType(typeof(ExtractionArea)) as ExtractionArea;
	}

	/// <summary>
	/// Calling again changes nothing.
	/// </summary>
	public void CallForExtraction(bool showMessage, bool immediate)
	{
		if (m_extractionCalled)
		{
			return;
		}
		m_extractionCalled = true;
		m_landingTime = Time.time + m_helicopterFlightTime;
	}

	public void OnTimeUp()
	{
		Debug.Log("Time up: the squad is left behind");
		m_timeUp = true;
	}

	public bool IsExtractionCalled()
	{
		return m_extractionCalled;
	}

	public bool IsPlayerInArea()
	{
		return GetArea().IsInside(LocalPlayer.Instance().gameObject);
	}

	public bool IsEveryoneInChopper()
	{
		return m_everyoneInChopper;
	}

	public bool IsPlayerExtracted()
	{
		return m_everyoneInChopper;
	}

	public bool HasHelicopterTakenOff()
	{
		return m_takeOffTime >= 0f;
	}

	public float GetTimeSinceHelicopterTakeOff()
	{
		return Time.time - m_takeOffTime;
	}

	public int GetCiviliansSaved()
	{
		return GetArea().GetNumCiviliansSaved();
	}
}
