using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marks a leaderboard's players on the globe: a blip per score, at the player's position or, for
/// a score without one, at the region's centre. The blips stay hidden until shown one at a time.
/// </summary>
public class LeaderboardGlobeRenderer : MonoBehaviour
{
	public GameObject m_blipPrefab;
	public float m_globeRadius = 1.0f;		// In the globe's own units
	public float m_nearScale = 0.3f;		// Blip size with the camera zoomed right in

	private static LeaderboardGlobeRenderer g_instance = null;

	private List<GameObject> m_blips = new List<GameObject>();

	public static LeaderboardGlobeRenderer Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void ShowLeaderboard(LeaderboardData.RegionLeaderboard leaderboard)
	{
		Clear();
		RegionData region = WorldLocationData.Instance().GetRegion(leaderboard.m_id);
		foreach (LeaderboardData.Score score in leaderboard.m_scores)
		{
			float lng = score.HasLongLat() ? score.GetLong() : region.m_long;
			float lat = score.HasLongLat() ? score.GetLat() : region.m_lat;
			GameObject blip = Instantiate(m_blipPrefab) as GameObject;
			blip.transform.parent = transform;
			blip.transform.position = Globe.Instance().transform.TransformPoint(Quaternion.Euler(-lat, lng, 0.0f) * Vector3.forward * m_globeRadius);
			blip.SetActiveRecursively(false);
			m_blips.Add(blip);
		}
	}

	public void Clear()
	{
		foreach (GameObject blip in m_blips)
		{
			Destroy(blip);
		}
		m_blips.Clear();
	}

	public int GetNumScores()
	{
		return m_blips.Count;
	}

	public void ShowBlip(int index)
	{
		m_blips[index].SetActiveRecursively(true);
	}

	public void HideBlip(int index)
	{
		m_blips[index].SetActiveRecursively(false);
	}

	/// <summary>
	/// The blip shrinks as the globe camera zooms in, so it keeps its size on screen.
	/// </summary>
	public void SetFOVScale(int index, float zoomScale)
	{
		m_blips[index].transform.localScale = Vector3.one * Mathf.Lerp(1.0f, m_nearScale, zoomScale);
	}
}
