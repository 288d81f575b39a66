using UnityEngine;

/// <summary>
/// The area by a player spawn block where the squad is picked up; it starts inactive and the game
/// mode turns it on.
/// </summary>
public class ExtractionArea : MonoBehaviour
{
	// Whether civilians that reach the area are taken to safety (rescue missions).
	public bool m_takeCiviliansToSafePoint = false;
}
