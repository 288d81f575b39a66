using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The area by a player spawn block where the squad is picked up; it starts inactive and the game
/// mode turns it on. It knows who is inside from its trigger.
/// </summary>
public class ExtractionArea : MonoBehaviour
{
	// Whether civilians that reach the area are taken to safety (rescue missions).
	public bool m_takeCiviliansToSafePoint = false;

	List<GameObject> m_inside = new List<GameObject>();
	List<GameObject> m_civiliansSaved = new List<GameObject>();

	void OnTriggerEnter(Collider other)
	{
		m_inside.Add(other.gameObject);
		if (m_takeCiviliansToSafePoint && CivilianController.Instance().IsCivilian(other.gameObject) && !m_civiliansSaved.Contains(other.gameObject))
		{
			m_civiliansSaved.Add(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		m_inside.Remove(other.gameObject);
	}

	public bool IsInside(GameObject go)
	{
		return m_inside.Contains(go);
	}

	public int GetNumCiviliansSaved()
	{
		return m_civiliansSaved.Count;
	}
}
