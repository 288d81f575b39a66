/*
 * Holds inspector-set parameters for generating one level: locale and mode, reward amounts, grid
 * size, counts of rooms, civilians and objectives, and lists of pickup and enemy types with their
 * limits. The Add methods append list entries built from values the caller supplies. When
 * m_debugRender is on, the editor draws the grid as wire cubes laid out from this object's
 * position.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelSpec : MonoBehaviour 
{
	/// <summary>
	/// Edge length of one grid cell in world units; the gizmo grid spaces and sizes its cubes by
	/// it.
	/// </summary>
	public const float BLOCK_SIZE = 2f;
	public string m_localeName = "SampleTestLevel";
	public eLocaleOld m_locale = eLocaleOld.NUM_LOCALS;
	public eMode m_ModeType;
	public float m_progressionLevel = 0f;
	public float m_difficultyScale = 0.5f;

	public int m_moneyPerCivilian = 3000;
	public int m_moneyPerRepairedObject = 3000;
	public int m_moneyPerIntelCollected = 500;
	public int m_moneyForNeutralization = 200;
	public int m_moneyForCompleteSuccess = 5000;
	
	/// <summary>
	/// Grid size in cells; with BLOCK_SIZE 2, the default 16 by 16 grid spans 32 by 32 units.
	/// </summary>
	public int m_gridRows = 16;
	public int m_gridColumns = 16;

	public int m_numRooms = 5;
	public int m_numSpawnBlocks = 2;
	public int m_numCivilians = 2;
	public List<GameObject> m_specificCivilians = new List<GameObject>(8);
	public int m_numEscortees = 0;
	public int m_numObjectsToRepair = 2;
	public int m_numIntelDroppers = 0;
	public float m_objectiveDistance = 10f;
	public int m_oddsOfSpawningExplosiveObject = 4;
	
	[System.Serializable]
	public class PickupCreationSpec
	{
		public GameObject m_pickupPrefab;

		public int m_numToCreate;
		public float m_minDistanceToOtherPickup = 30f;
	}
	
	public List<PickupCreationSpec> m_pickups = new List<PickupCreationSpec>(8);
	
	public float m_enemyCoverage = 1f;
	public float m_timeBetweenRespawns = 1f;
	public int m_maxNumRespawns = 1000;
	
	public int m_numPodsToSpawn = 20;
	public float m_podSpread = 1f;
	
	[System.Serializable]
	public class EnemyCreationSpec
	{
		public EnemySpec m_enemySpec;
		/// <summary>
		/// Coverage cap for this enemy type; AddSpawnEnemyType fixes it at 1, while AddEnemyType
		/// takes the caller's value.
		/// </summary>
		public float m_maxCoverage = 0.1f;
	}
	
	public List<EnemyCreationSpec> m_enemies = new List<EnemyCreationSpec>(8);
	
	public List<EnemyCreationSpec> m_spawnEnemies = new List<EnemyCreationSpec>(8);
	
	public List<EnemyCreationSpec> m_LargeEnemyWeapons = new List<EnemyCreationSpec>(8);
	
	public bool m_debugRender = false;
	
	public bool m_buildAroundSpawnBlock = true;
	
	public int GetNumEnemies()
	{
		Debug.LogWarning("REMOVE");
		return 0;
	}
	
	public int GetTotalMoneyValue()
	{
		Debug.LogError("Legacy");
		return 0;
	}
	
	public void AddEnemyType(EnemySpec enemy, float maxCoverage)
	{
		EnemyCreationSpec spec = new EnemyCreationSpec();
		spec.m_enemySpec = enemy;
		spec.m_maxCoverage = maxCoverage;
		m_enemies.Add(spec);
	}
	
	public void AddSpawnEnemyType(EnemySpec enemy)
	{
		EnemyCreationSpec spec = new EnemyCreationSpec();
		spec.m_enemySpec = enemy;
		spec.m_maxCoverage = 1f;
		m_spawnEnemies.Add(spec);
	}
	
	public void AddPickup(GameObject pickupPrefab, float minDistanceToOtherPickup, int numToCreate)
	{
		PickupCreationSpec spec = new PickupCreationSpec();
		spec.m_pickupPrefab = pickupPrefab;
		spec.m_minDistanceToOtherPickup = minDistanceToOtherPickup;
		spec.m_numToCreate = numToCreate;
		m_pickups.Add(spec);
	}
	
	void OnDrawGizmos()
	{
		if (!m_debugRender) return;
		
		Vector3 block = new Vector3(BLOCK_SIZE, 0f, BLOCK_SIZE);
		// Columns advance along x and rows along z.
		for (int i = 0; i<m_gridColumns; i++)
		{
			for (int j = 0; j<m_gridRows; j++)
			{
				Vector3 pos = this.transform.position;
				// The half-cell offset centres each cube, so cell (0,0) sits at +1,+1 and cell
				// (3,2) at +7,+5 along x and z; the grid grows only toward positive x and z.
				pos.x += (i + 0.5f) * BLOCK_SIZE;
				pos.z += (j + 0.5f) * BLOCK_SIZE;
				
				Gizmos.DrawWireCube(pos, block);	
			}	
		}

	}
}
