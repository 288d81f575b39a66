using UnityEngine;

/// <summary>
/// A zombie in a mission level; ZombieEnemyController gathers them all under itself at startup.
/// </summary>
public class ZombieEnemy : MonoBehaviour
{
}
