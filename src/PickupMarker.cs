/*
 * Marks its object by type and carries a read-write squared-distance property; its gizmo hook
 * draws nothing.
 */
using UnityEngine;

class PickupMarker : MonoBehaviour
{
	void OnDrawGizmos()
	{
	}
	
	public float m_closestPickupDistanceSq{ get; set; }
}
