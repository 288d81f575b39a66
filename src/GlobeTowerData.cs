using UnityEngine;

/// <summary>
/// A tower built at a globe location: a child of the location's GameObject.
/// </summary>
public class GlobeTowerData : MonoBehaviour
{
	public int GetLocationID()
	{
		return transform.parent.GetComponent<GlobeLocationData>().GetID();
	}
}
