using UnityEngine;

/// <summary>
/// A helicopter's model on the globe: it stays where its helicopter is.
/// </summary>
public class HelicopterMapObject : MonoBehaviour
{
	HelicopterData	m_helicopter;

	public void Init(HelicopterData helicopter)
	{
		m_helicopter = helicopter;
		transform.position = m_helicopter.GetCurrentCoords();
	}

	public int GetHelicopterID()
	{
		return m_helicopter.GetID();
	}

	void Update()
	{
		transform.position = m_helicopter.GetCurrentCoords();
	}
}
