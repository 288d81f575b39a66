/*
 * Holds one inspector-set integer, m_gridSpan, which defaults to 1.
 */
using UnityEngine;


public class DoorPlacementSpec : MonoBehaviour 
{
	public int m_gridSpan = 1;
	
}
