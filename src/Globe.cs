using UnityEngine;

/// <summary>
/// The globe itself: turns a point on it into longitude and latitude in degrees (longitude 0 and
/// latitude 0 face the globe's forward axis, latitude 90 its up axis).
/// </summary>
public class Globe : MonoBehaviour
{
	static Globe	g_instance = null;

	public static Globe Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void GetLongLat(Vector3 coords, out float lng, out float lat)
	{
		Vector3 dir = transform.InverseTransformPoint(coords).normalized;
		lng = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		lat = Mathf.Asin(dir.y) * Mathf.Rad2Deg;
	}
}
