using System.Collections.Generic;

/// <summary>
/// One region of the leaderboards' world: its id on the server, its name, its centre and the
/// regions inside it.
/// </summary>
public class RegionData
{
	public int m_id;
	public int m_parentId;
	public string m_name;
	public float m_lat;
	public float m_long;
	public List<RegionData> m_children = new List<RegionData>();

	public int GetChildCount()
	{
		return m_children.Count;
	}

	public RegionData GetChild(int index)
	{
		return m_children[index];
	}
}
