using UnityEngine;

/// <summary>
/// Whether the game mode it sits beside has started (once the squad is on the ground) and finished.
/// </summary>
public class GameState : MonoBehaviour
{
	bool m_started = false;
	bool m_finished = false;

	public bool HasStarted()
	{
		return m_started;
	}

	public void SetStarted()
	{
		m_started = true;
	}

	public void SetFinished()
	{
		m_finished = true;
	}

	public bool IsFinished()
	{
		return m_finished;
	}
}
