using UnityEngine;

/// <summary>
/// The civilians of a mission: the objects with Health under this object. A living civilian
/// within m_followDistance of the player is following.
/// </summary>
public class CivilianController : MonoBehaviour
{
	public float m_followDistance = 4f;

	static CivilianController g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static CivilianController Instance()
	{
		return g_instance;
	}

	Health[] GetCivilians()
	{
		return GetComponentsInChildren<Health>(true);
	}

	public bool IsCivilian(GameObject go)
	{
		return System.Array.IndexOf(GetCivilians(), go.GetComponent<Health>()) >= 0;
	}

	public int GetNumCivilians()
	{
		return GetCivilians().Length;
	}

	public int GetNumCiviliansAlive()
	{
		int numAlive = 0;
		foreach (Health civilian in GetCivilians())
		{
			if (civilian.GetHealth() > 0f)
			{
				numAlive++;
			}
		}
		return numAlive;
	}

	public int GetNumFollowingCivilians()
	{
		int numFollowing = 0;
		foreach (Health civilian in GetCivilians())
		{
			if (civilian.GetHealth() > 0f && Vector3.Distance(civilian.transform.position, LocalPlayer.Instance().transform.position) <= m_followDistance)
			{
				numFollowing++;
			}
		}
		return numFollowing;
	}
}
