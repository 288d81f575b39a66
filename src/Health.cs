using UnityEngine;

/// <summary>
/// The health of a soldier or civilian in a mission, as a share of full health (0 - 1).
/// </summary>
public class Health : MonoBehaviour
{
	public float m_health = 1.0f;

	public float GetHealth()
	{
		return m_health;
	}
}
