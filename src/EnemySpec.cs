using UnityEngine;

/// <summary>
/// Marks an enemy prefab as a type a level spec can place (LevelSpec.AddEnemyType).
/// </summary>
public class EnemySpec : MonoBehaviour
{
}
