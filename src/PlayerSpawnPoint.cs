/*
 * An empty component that identifies its object by type; its gizmo hook draws nothing.
 */
using UnityEngine;

class PlayerSpawnPoint : MonoBehaviour
{
	void OnDrawGizmos()
	{
	}
}
