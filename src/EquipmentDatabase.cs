/*
 * A scene-wide registry of every Equipment, reached through Instance() once Awake has run. It
 * keeps three lists: all registered equipment, the owned subset and the research in progress. On
 * Start it walks each research tree whose equipment is free or unlocked from start. It gives every
 * Researchable its index, research points, minutes and gold cost from ResearchParams and
 * ZomberryParams, and tallies totals that WriteValues prints as CSV. Profiles store ownership as
 * equipment names, which are resolved back through FindEquipment on load, and ownership queries by
 * name or type drop expired items from the owned list as they go.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentDatabase : MonoBehaviour 
{
	// Private static
	static EquipmentDatabase	g_instance = null;
	static public EquipmentDatabase Instance()
	{
		return g_instance;
	}
	
	// Members
	List<Equipment>				m_owned = new List<Equipment>(128);
	List<Equipment>				m_equipment = new List<Equipment>(128);
	List<Researchable>			m_activeResearch = new List<Researchable>(64);

    private int m_totalNumUnlocks = 0;
    private int m_totalNumResearchables = 0;
    private int m_totalResearchPoints = 0;    
    private int m_fastestPathNumResearchables = 0;
    private ResearchTree15[] m_researchTrees;

    private int m_numTotalNumResearchFinished = 0;

	void Awake()
	{
		g_instance = this;
        // The trees are collected once, and Start and the later queries iterate this array, so
        // trees added under this object after Awake are not seen.
        m_researchTrees = gameObject.GetComponentsInChildren<ResearchTree15>();
	}
	
	void Start()
	{
		// Initialise the researchable components
		{
            m_totalNumUnlocks = 0;
            m_totalNumResearchables = 0;

            foreach (ResearchTree15 tree in m_researchTrees)
            {
                Equipment equip = tree.GetEquipment();

                // Only trees rooted at equipment that is already available are walked here; other
                // trees can be reached through the weapon-unlock branch of the recursion.
                if(equip.m_researchPointCost == 0 || equip.m_unlockFromStart)
                {
                    ResurseInitialiseResearchables(tree.transform, 0, 0);
                }
            }
		}
	}

    /// <summary>
    /// weaponNumber counts weapon unlocks and unlockNumber counts upgrades along the current path.
    /// A child whose item owns a ResearchTree15 is a weapon unlock priced by weaponNumber, and the
    /// walk continues into that item's tree with weaponNumber + 1. Any other item is an upgrade
    /// priced by unlockNumber, and the walk continues into the child with unlockNumber + 1.
    /// Children without a Researchable are not descended into.
    /// </summary>
    void ResurseInitialiseResearchables(Transform parentTransform, int weaponNumber, int unlockNumber)
    {
        ResearchParams researchParams = ResearchParams.Instance();
        ZomberryParams zomberryParams = ZomberryParams.Instance();

        for (int i = 0; i < parentTransform.childCount; ++i)
        {
            Transform child = parentTransform.GetChild(i);

            Researchable researchable = child.GetComponent<Researchable>();
            if (researchable != null)
            {
                if (researchable.m_itemToResearch != null)
                {
                    m_totalNumResearchables++;

                    ResearchTree15 researchTree = researchable.m_itemToResearch.GetComponentInChildren<ResearchTree15>();
                    if (researchTree != null)
                    {
                        m_totalNumUnlocks++;

                        // Unlock
                        int researchPoints = researchParams.GetResearchPointsForWeaponUnlock(weaponNumber);
                        int researchMinutes = researchParams.GetMinutesForWeaponUnlock(weaponNumber);
                        int goldCost = zomberryParams.GetUnlockWeaponCost(weaponNumber);

                        // Upgrade numbering carries on across a weapon unlock rather than
                        // restarting, because unlockNumber is passed unchanged into the unlocked
                        // item's tree.
                        researchable.Init(unlockNumber, researchPoints, researchMinutes, goldCost);
                        m_totalResearchPoints += researchPoints;

                        // Recurse
                        ResurseInitialiseResearchables(researchTree.transform, weaponNumber + 1, unlockNumber);
                    }
                    else
                    {
                        // Upgrade
                        int researchPoints = researchParams.GetResearchPointsForUpgrade(unlockNumber);
                        int researchMinutes = researchParams.GetMinutesForUpgrade(unlockNumber);
                        int goldCost = zomberryParams.GetUpgradeEquipmentCost(unlockNumber);

                        researchable.Init(unlockNumber, researchPoints, researchMinutes, goldCost);
                        m_totalResearchPoints += researchPoints;

                        // Recurse
                        ResurseInitialiseResearchables(child, weaponNumber, unlockNumber + 1);
                    }
                }
                else
                {
                    // Research item is null. We just keep recursing for now to skip this item.
                    ResurseInitialiseResearchables(child, weaponNumber, unlockNumber);
                }
            }
        }

        // This keeps the deepest upgrade count reached. For example, a chain of two upgrades
        // numbered 0 and 1 recurses once more with 2, so the value becomes 2.
        m_fastestPathNumResearchables = Mathf.Max(m_fastestPathNumResearchables, unlockNumber);
    }
    
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void OnResetProfile()
	{
		m_owned.Clear();

		m_activeResearch.Clear();
        m_numTotalNumResearchFinished = 0;
		
		// Ownership is rebuilt from scratch, and unlike Add this pass also owns items flagged
		// m_unlockFromStart.
		foreach(Equipment e in m_equipment)
		{
			e.OnResetProfile();
			
			if(e.m_researchPointCost == 0 || e.m_unlockFromStart)
			{
				MakeOwned(e);
			}
		}
	}
	
	void OnSaveProfile(SaveProfileUtil profile)
	{
        profile.AddValue("numOwned", m_owned.Count, typeof(int));
        // Names are stored as owned0, owned1 and so on after the count, so renaming an Equipment
        // GameObject leaves its saved ownership unresolvable on load.
        for (int i = 0; i < m_owned.Count; ++i)
        {
            profile.AddValue("owned" + i, m_owned[i].name, typeof(string));
        }

		profile.SerialiseValue("m_numTotalNumReseachFinished", ref m_numTotalNumResearchFinished);
    }
	
	void OnLoadProfile(LoadProfileUtil profile)
	{
		m_owned.Clear();

        // A missing count defaults to 0, which leaves nothing owned; names that no longer resolve,
        // or that repeat, are skipped.
        int numOwned = (int)profile.GetValue("numOwned", typeof(int), 0);
        for (int i = 0; i < numOwned; ++i)
        {
            string equipName = (string)profile.GetValue("owned" + i, typeof(string));
            Equipment equipment = FindEquipment(equipName);
            if (equipment != null && !m_owned.Contains(equipment))
            {
                m_owned.Add(equipment);
            }
        }

		profile.SerialiseValue("m_numTotalNumReseachFinished", ref m_numTotalNumResearchFinished);
	}
	
	void OnStartScenario()
	{
	}

    void OnApplyTimeLapse(float dt)
    {
        // Update researchables
        for (int i = m_activeResearch.Count - 1; i >= 0; --i)
        {
            // The loop runs backwards so that RemoveAt does not shift entries still to be visited.
            // Anything no longer in the RESEARCHING state is dropped, not just completed research.
            Researchable researchable = m_activeResearch[i];
            if (researchable.GetState() == Researchable.eState.RESEARCHING)
            {
                researchable.UpdateReseaching(dt);
            }
            else
            {
                // Researched has completed - remove from active
                m_activeResearch.RemoveAt(i);
            }
        }
    }
	
	public void AddActiveResearch(Researchable research)
	{
		// Duplicates are ignored, so a Researchable is advanced at most once per time lapse.
		if(m_activeResearch.Contains(research) == false)
		{
			m_activeResearch.Add(research);
		}
	}

	public void Add(Equipment equipment)
	{
		// This is called from Equipment.Start; m_unlockFromStart is not looked at here, only in
		// OnResetProfile.
		m_equipment.Add(equipment);

		// Only add to the owned list if there's no cost associated.
		if(equipment.m_researchPointCost == 0)
		{
			MakeOwned(equipment);
		}
	}
	
	public int GetNumOwnedEquipment()
	{
		return m_owned.Count;
	}
	
	public Equipment GetOwnedEquipment(int i)
	{
		return m_owned[i];
	}
	
	public Equipment FindEquipment(string equipName)
	{
		// A linear search by GameObject name that returns the first match, or null when none
		// matches.
		foreach(Equipment equip in m_equipment)
		{
			if(equip.name == equipName)
			{
				return equip;
			}
		}
		
		return null;
	}
	
	public int GetNumEquipment()
	{
		return m_equipment.Count;
	}
	
	public Equipment GetEquipment(int i)
	{
		return m_equipment[i];
	}
	
	public void MakeOwned(Equipment equip)
	{
		if(m_owned.Contains(equip) == false)
		{
			m_owned.Add(equip);
		}
	}

	public void UpgradeFinished(Equipment equipment)
	{
		// This counts finished upgrades across the profile; a reset clears it, and save and load
		// keep it.
		m_numTotalNumResearchFinished++;
	}

	public bool IsOwned(string equipID)
	{
		// The walk goes backwards so expired entries can be removed in place. It returns at the
		// first live match, so entries earlier in the list are not checked for expiry in that
		// call, and an expired item with the given name gives false.
		for(int i=m_owned.Count-1; i>=0; --i)
		{
			Equipment equip = m_owned[i];

            if (equip.HasExpired())
            {
                m_owned.RemoveAt(i);
            }
            else if (equip.name == equipID)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool IsOwned(Equipment equip)
	{
		// Unlike the name overload, this does not check or prune expired items.
		return m_owned.Contains(equip);
	}
	
	void RemoveFromAllStates(Equipment equip)
	{
		m_owned.Remove(equip);
	}

	public void GetResearchableItems(Equipment.eType type, ref List<Equipment> listOut)
	{
		// Appends to listOut without clearing it, adding only entries whose linked Researchable is
		// in the RESEARCHABLE state.
		foreach(Equipment equip in m_equipment)
		{
			if(equip.m_type == type)
			{
				if(equip.IsResearchable())
				{
                    listOut.Add(equip);
				}
			}
		}
	}

    public int GetNumUpgradableAndAffordable()
    {
        // Count the number of upgradable items with enough RP.
        int numUpgradable = 0;
        foreach (ResearchTree15 researchTree in m_researchTrees)
        {
            // Each tree of unlocked equipment adds the number of its RESEARCHABLE entries the
            // player can pay for in research points.
            Equipment equip = researchTree.GetEquipment();
            if (equip.IsUnlocked())
            {
                numUpgradable += researchTree.GetNumAffordable();
            }
        }

        return numUpgradable;            
    }

	public void GetUpgradableAndAffordableItems(Equipment.eType type, ref List<Equipment> listOut)
	{
        // Collect the upgradable items with enough RP.
        foreach (ResearchTree15 researchTree in m_researchTrees)
        {
            Equipment equip = researchTree.GetEquipment();
            // The tree's equipment is added once per qualifying tree, and listOut is not cleared
            // first.
            if (equip.IsUnlocked() && equip.m_type == type && researchTree.IsAnythingAffordable())
            {
                listOut.Add(equip);
            }
        }
	}
	
	public void GetOwnedItems(Equipment.eType type, ref List<Equipment> listOut)
	{
		// A backward walk that prunes expired items, so matches come out in the reverse order of
		// m_owned.
		for(int i=m_owned.Count-1; i>=0; --i)
		{
			Equipment equip = m_owned[i];

            if(equip.HasExpired())
            {
                m_owned.RemoveAt(i);
            }
            else if (equip.m_type == type)
			{
				listOut.Add(equip);
			}
		}
	}
	
	/// <summary>
	/// A comparison for List.Sort ordering by ascending m_cost. Equal costs compare as 0, so their
	/// relative order is not kept by the unstable sort.
	/// </summary>
	public static int SortByCost(Equipment a, Equipment b)
	{
		if(a.m_cost < b.m_cost)
		{
			return -1;
		}
		else if (a.m_cost > b.m_cost)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

    public void WriteValues(CSVLogger logger)
    {
        // Integer division, so 5 unlocks give 2.
        int numWeaponUnlocks = m_totalNumUnlocks / 2;
        logger.WriteLine("");
        logger.WriteLine("Total Num Weapon Unlocks, " + m_totalNumUnlocks);
        logger.WriteLine("Total Num Upgrades, " + m_totalNumResearchables);
        logger.WriteLine("Total Required RP, " + m_totalResearchPoints);
        logger.WriteLine("Fastest Path (Per Tree), " + (m_fastestPathNumResearchables + numWeaponUnlocks));

        {
            int fastestResearchPathRP = 0;
            // Each curve is evaluated from 0 up to the count minus one and truncated to int before
            // summing. For example, 3 upgrades and 2 weapon unlocks sum the upgrade curve at 0, 1
            // and 2 and the unlock curve at 0 and 1.
            for (int i = 0; i < m_fastestPathNumResearchables; ++i)
            {
                fastestResearchPathRP += (int)(ResearchParams.Instance().m_researchPointsPerUpgrade.Evaluate((float)i));
            }
            for (int i = 0; i < numWeaponUnlocks; ++i)
            {
                fastestResearchPathRP += (int)(ResearchParams.Instance().m_researchPointsPerWeaponUnlock.Evaluate((float)i));
            }

            logger.WriteLine("RP for Fastest Path (Per Tree), " + fastestResearchPathRP);
        }

        {
            int minutesToUpgradeFastestPath = 0;
            for (int i = 0; i < m_fastestPathNumResearchables; ++i)
            {
                minutesToUpgradeFastestPath += (int)(ResearchParams.Instance().m_minutesToUpgrade.Evaluate((float)i));
            }

            for (int i = 0; i < numWeaponUnlocks; ++i)
            {
                minutesToUpgradeFastestPath += (int)(ResearchParams.Instance().m_minutesToWeaponUnlock.Evaluate((float)i));
            }

            logger.WriteLine("Minutes upgrading for Fastest Path (Per Tree), " + minutesToUpgradeFastestPath);
        }

        {
            int goldToUpgradeFastestPath = 0;
            for (int i = 0; i < m_fastestPathNumResearchables; ++i)
            {
                goldToUpgradeFastestPath += (int)(ZomberryParams.Instance().m_upgradeEquipmentPerUnlock.Evaluate((float)i));
            }

            for (int i = 0; i < numWeaponUnlocks; ++i)
            {
                goldToUpgradeFastestPath += (int)( ZomberryParams.Instance().m_unlockCostPerWeapon.Evaluate((float)i));
            }

            logger.WriteLine("Gold for Fastest Path (Per Tree), " + goldToUpgradeFastestPath);
        }
    }
}
