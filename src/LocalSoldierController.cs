using UnityEngine;

/// <summary>
/// The squad in a mission: the soldiers (LocalPlayer) under this object, each with its Health and
/// LocalGrenadeLauncher.
/// </summary>
public class LocalSoldierController : MonoBehaviour
{
	static LocalSoldierController g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static LocalSoldierController Instance()
	{
		return g_instance;
	}

	public int GetNumSoldiers()
	{
		return GetComponentsInChildren<LocalPlayer>(true).Length;
	}

	public LocalPlayer GetSoldier(int index)
	{
		return GetComponentsInChildren<LocalPlayer>(true)[index];
	}

	public Health GetSoldierHealth(int index)
	{
		return GetSoldier(index).GetComponent<Health>();
	}

	public LocalGrenadeLauncher GetSoldierGrenades(int index)
	{
		return GetSoldier(index).GetComponent<LocalGrenadeLauncher>();
	}

	public bool AreAllDead()
	{
		for (int i = 0; i < GetNumSoldiers(); i++)
		{
			if (GetSoldierHealth(i).GetHealth() > 0f)
			{
				return false;
			}
		}
		return true;
	}
}
