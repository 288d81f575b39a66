using UnityEngine;

/// <summary>
/// Builds the towers at the globe's tower locations, one at a time: a build takes m_hoursToBuild of
/// game time, or ends at once when the player pays to finish it.
/// </summary>
public class TowerLocationDataController : MonoBehaviour
{
	public float	m_hoursToBuild = 4.0f;

	int				m_buildLocationID = -1;
	GameObject		m_buildPrefab;
	float			m_buildTimeRemaining;

	static TowerLocationDataController	g_instance = null;
	public static TowerLocationDataController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// Starts building a copy of the tower prefab at the location.
	/// </summary>
	public void StartBuild(int locationID, GameObject towerPrefab)
	{
		m_buildLocationID = locationID;
		m_buildPrefab = towerPrefab;
		m_buildTimeRemaining = MathUtils.HoursToSeconds(m_hoursToBuild);
	}

	public bool IsBuilding()
	{
		return m_buildLocationID != -1;
	}

	public float GetBuildTimeRemaining()
	{
		return m_buildTimeRemaining;
	}

	public void InstantFinishBuild()
	{
		GameObject tower = Object.Instantiate(m_buildPrefab) as GameObject;
		tower.transform.parent = GlobeDataController.Instance().GetLocationData(m_buildLocationID).transform;
		tower.transform.localPosition = Vector3.zero;
		m_buildLocationID = -1;
		m_buildTimeRemaining = 0.0f;
	}

	public void RemoveTower(int locationID)
	{
		Object.Destroy(GlobeDataController.Instance().GetLocationData(locationID).GetComponent<GlobeTowerLocationData>().GetTower().gameObject);
	}

	void OnApplyTimeLapse(float dt)
	{
		if (IsBuilding())
		{
			m_buildTimeRemaining -= dt;
			if (m_buildTimeRemaining <= 0.0f)
			{
				InstantFinishBuild();
			}
		}
	}
}
