/*
 * Inspector-set flags marking an enemy for particular tutorial kill types.
 */
using UnityEngine;

public class TutorialEnemyMarker : MonoBehaviour
{
	public bool m_melleeKill;
	public bool m_killRoomEnemy;
	public bool m_grenadeEnemy;
}
