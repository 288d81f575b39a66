using UnityEngine;

/// <summary>
/// A soldier's grenades in a mission.
/// </summary>
public class LocalGrenadeLauncher : MonoBehaviour
{
	public int m_ammo = 0;

	public int GetAmmo()
	{
		return m_ammo;
	}
}
