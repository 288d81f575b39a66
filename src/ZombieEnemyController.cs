using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every ZombieEnemy found in the scene at startup; enemies created later are never added.
/// </summary>
class ZombieEnemyController : MonoBehaviour
{
    // Data
    List<ZombieEnemy>	m_enemies;

    // Singleton
    private static ZombieEnemyController	g_instance = null;
    /// <summary>
    /// Returns null until Awake has run; a second controller replaces the first.
    /// </summary>
    static public ZombieEnemyController Instance()
    {
        return g_instance;
    }

    //
    void Awake()
    {
        g_instance = this;

        // Find all the enemies
        ZombieEnemy[] enemies = Object.FindObjectsOfType(typeof(ZombieEnemy)) as ZombieEnemy[];

        // Move all zombies to be children of the ZombieEnemyController (to make culling easier. we cull the EnemyController centrally)
        m_enemies		= new List<ZombieEnemy>(enemies);

        foreach (ZombieEnemy zombie in m_enemies)
        {
            zombie.transform.parent = transform;
        }
    }

    /// <summary>
    /// Does nothing if the enemy is not in the list; indices after it shift down by one.
    /// </summary>
    public void Remove(ZombieEnemy enemy)
    {
        m_enemies.Remove(enemy);
    }

    public ZombieEnemy GetZombie(int i)
    {
        // Throws if i is outside 0 to GetNumZombies() minus one.
        return m_enemies[i];
    }

    public int GetNumZombies()
    {
        return m_enemies.Count;
    }
}
