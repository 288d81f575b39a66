using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The tree of leaderboard regions, read on Awake from the Regions text resource: one region a
/// line, "id, parent id, latitude, longitude, name", the root first with parent -1.
/// </summary>
public class WorldLocationData : MonoBehaviour
{
	private static WorldLocationData g_instance = null;

	private Dictionary<int, RegionData> m_regions = new Dictionary<int, RegionData>();
	private RegionData m_root = null;

	public static WorldLocationData Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;

		TextAsset file = Resources.Load("Regions", typeof(TextAsset)) as TextAsset;
		foreach (string line in file.text.Split('\n'))
		{
			string[] fields = line.Split(new char[] { ',' }, 5);
			if (fields.Length < 5)
				continue;

			RegionData region = new RegionData();
			region.m_id = int.Parse(fields[0]);
			region.m_parentId = int.Parse(fields[1]);
			region.m_lat = float.Parse(fields[2], CultureInfo.InvariantCulture);
			region.m_long = float.Parse(fields[3], CultureInfo.InvariantCulture);
			region.m_name = fields[4].Trim();
			m_regions[region.m_id] = region;

			if (region.m_parentId < 0)
				m_root = region;
			else
				m_regions[region.m_parentId].m_children.Add(region);
		}
	}

	public RegionData GetRootRegion()
	{
		return m_root;
	}

	public RegionData GetRegion(int id)
	{
		RegionData region;
		m_regions.TryGetValue(id, out region);
		return region;
	}

	public RegionData GetParentRegion(int id)
	{
		return GetRegion(GetRegion(id).m_parentId);
	}
}
