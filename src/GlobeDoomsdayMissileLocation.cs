/*
 * Draws a 25-unit gizmo sphere at this position when selected in the editor.
 */
using UnityEngine;

public class GlobeDoomsdayMissileLocation : MonoBehaviour
{
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(transform.position, 25f);
    }
}
