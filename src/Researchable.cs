using UnityEngine;

/// <summary>
/// One step of a research tree: unlocks its item (an Equipment) or upgrades a stat of the tree's
/// equipment, for research points and time.
/// </summary>
public class Researchable : MonoBehaviour
{
	public enum eState
	{
		LOCKED,
		RESEARCHABLE,
		RESEARCHING,
		UNLOCKED,
		MAX,
	}

	public GameObject	m_itemToResearch;
	public int			m_researchPoints;
}
