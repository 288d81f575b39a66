using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's grid of blocks; the squad starts at the player spawn blocks.
/// </summary>
public class WorldGrid : MonoBehaviour
{
	public List<PlayerSpawnBlock> m_playerSpawnBlocks = new List<PlayerSpawnBlock>();

	static WorldGrid g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static WorldGrid Instance()
	{
		return g_instance;
	}
}
