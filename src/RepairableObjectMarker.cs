/*
 * Identifies its object by type and carries a read-write creation score; its gizmo hook draws
 * nothing.
 */
using UnityEngine;

class RepairableObjectMarker : MonoBehaviour
{
	void OnDrawGizmos()
	{
	}
	public float m_creationScore{ get; set; }
}
