using UnityEngine;

/// <summary>
/// Counts down to the extraction while the game mode beside it (its GameState) is under way; below
/// zero the time is up.
/// </summary>
public class GameModeTimer : MonoBehaviour
{
	public float m_timeToExtraction = 180f;

	void Update()
	{
		GameState state = GetComponent<GameState>();
		if (state.HasStarted() && !state.IsFinished())
		{
			m_timeToExtraction -= Time.deltaTime;
		}
	}

	public float GetTimeToExtraction()
	{
		return m_timeToExtraction;
	}
}
