using UnityEngine;

/// <summary>
/// A globe location where a tower can stand; the tower is the GlobeTowerData among its children.
/// </summary>
public class GlobeTowerLocationData : MonoBehaviour
{
	public GlobeTowerData GetTower()
	{
		return GetComponentInChildren<GlobeTowerData>();
	}
}
