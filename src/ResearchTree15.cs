/*
 * A component for one research tree that, on Awake, caches the Researchable components beneath it
 * and the Equipment found through its parents. The affordability checks compare each RESEARCHABLE
 * entry's m_researchPoints with the player's current research points. IsFullyUnlocked requires
 * every cached entry to be UNLOCKED.
 */
using UnityEngine;

public class ResearchTree15 : MonoBehaviour 
{
	Equipment 			m_equipment;
    Researchable[]      m_researchables;

	void Awake()
	{
        m_researchables = gameObject.GetComponentsInChildren<Researchable>();
		m_equipment = GameObjectUtils.FindComponentInParents(transform, typeof(Equipment)) as Equipment;
	}
	
	public Equipment GetEquipment()
	{
		return m_equipment;
	}

	public bool IsAnythingAffordable()
	{
        int playerResearchPoints = PlayerData15.Instance().GetNumResearchPoints();

        foreach (Researchable researchItem in m_researchables)
        {
            // A cost equal to the player's points counts as affordable; for example, 50 RP buys an
            // entry costing 50.
            if (researchItem.GetState() == Researchable.eState.RESEARCHABLE && researchItem.m_researchPoints <= playerResearchPoints)
            {
                return true;
            }
        }

        return false;
	}

    public int GetNumAffordable()
    {
        int numAffordables = 0;
        int playerResearchPoints = PlayerData15.Instance().GetNumResearchPoints();

        foreach (Researchable researchItem in m_researchables)
        {
            if (researchItem.GetState() == Researchable.eState.RESEARCHABLE && researchItem.m_researchPoints <= playerResearchPoints)
            {
                ++numAffordables;
            }
        }

        return numAffordables;
    }

    public bool IsFullyUnlocked()
    {
        // An empty tree reports true, since no entry fails the check.
        foreach (Researchable researchItem in m_researchables)
        {
            if (researchItem.GetState() != Researchable.eState.UNLOCKED)
            {
                return false;
            }
        }

        return true;
    }

    void OnDrawGizmos()
    {
        // An editor-only marker: a green box 10 by 1000 by 1 at the tree's position, drawn only
        // while not playing.
        if(!Application.isPlaying)
        {
            Gizmos.color = Color.green;

            Vector3 drawSize = new Vector3(10, 1000, 1);
            Gizmos.DrawCube(transform.position, drawSize);
        }
    }
}
