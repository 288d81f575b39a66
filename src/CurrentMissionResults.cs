/*
 * Collects the outcome of one mission and later commits it to soldier, roster and progression
 * state. MissionFinished stores the mode results and extraction flag and, when a
 * LocalSoldierController exists, builds one SoldierResult per soldier, splitting the collected XP
 * by damage dealt and logging analytics events. Pickup counters grow during play through the
 * On...Pickup methods and are turned into reward amounts by per-pickup multipliers. ApplyResults
 * then writes each SoldierResult into its SoldierData, removes killed soldiers, reports failure,
 * finishes the location and mission setup, and clears the per-mission state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CurrentMissionResults : MonoBehaviour {

    //---Inner classes---

    [System.Serializable]
    public class SoldierResult {
        /// <summary>
        /// The SoldierData the result is written back into by ApplyResults.
        /// </summary>
        public SoldierData m_soldier = null;

        public float m_health = 0.0f;
        /// <summary>
        /// Drop from the SoldierData's health at the time AddSoldierResult ran down to m_health,
        /// floored at zero, so a soldier who ends healthier adds nothing to GetSoldierHealthLoss.
        /// </summary>
        public float m_healthLoss = 0.0f;

        public int m_xp = 0;

        public int m_numGrenades = 0;
    };
    
    //---Public members----
    public ModeResults m_modeResults = null;
    /// <summary>
    /// Defaults to true and is overwritten by each MissionFinished call; IsSuccess is false
    /// whenever it is false.
    /// </summary>
    public bool m_teamExtracted = true;

    /// <summary>
    /// The 4 is only the starting capacity; the list grows if more results are added.
    /// </summary>
    public List<SoldierResult> m_soldierResults = new List<SoldierResult>(4);
       
    // Singleton
    private static CurrentMissionResults g_instance = null;
    public static CurrentMissionResults Instance() { return g_instance; }

    /// <summary>
    /// Each Awake overwrites the static reference, so Instance returns whichever component woke
    /// last, or null before any has.
    /// </summary>
    private void Awake() {
        g_instance = this;
    }

	/// <summary>
	/// Requires MissionFinished to have run first, since m_modeResults starts null and is
	/// dereferenced here.
	/// </summary>
	public void ApplyResults() {

        CurrentMissionSetup mission = CurrentMissionSetup.Instance();

        int numSaved = 0;
        foreach (SoldierResult soldierResult in m_soldierResults) {
            soldierResult.m_soldier.MissionFinished(soldierResult.m_health);
            soldierResult.m_soldier.SetNumGrenades(soldierResult.m_numGrenades);

            // A soldier dies on negative health or a finished premium status; premium soldiers can
            // only die through the second test, because AddSoldierResult clamps their health to at
            // least 0.75.
            if (soldierResult.m_health < 0.0f || soldierResult.m_soldier.IsPremiumFinished()) {
                SoldierRoster.Instance().SoldierKilled(soldierResult.m_soldier); 
            } else {
                ++numSaved;
            }
        }

        m_modeResults.ApplyResults(m_teamExtracted);
        // IsSuccess is read before Clear, while m_modeResults and m_teamExtracted still hold this
        // mission's values.
        if (!IsSuccess()) {
            InGameProgressionData.Instance().MissionFailed();
        }

        GlobeLocationData location = mission.GetLocation();
        location.MissionFinished(); 
        mission.Finish();

        // Clear leaves m_modeResults and m_teamExtracted as they are; only the soldier list and
        // pickup counters are reset for the next mission.
        Clear();        
    }

    public void Clear() {
        m_soldierResults.Clear();
        m_researchPickups = 0;
        m_creditPickups = 0;
        m_zomberryPickups = 0;
        m_warPointsPickups = 0;
    }

    public void MissionFinished(ModeResults modeResults, bool teamExtracted) {

        m_modeResults = modeResults;
        m_teamExtracted = teamExtracted;

        // Soldier results are only built inside this block, so without a LocalSoldierController
        // ApplyResults finds an empty list and updates no soldier.
        if (LocalSoldierController.Instance() != null) {

            Dictionary<string, string> paramsDict = AnalyticsTracker.Instance().GetParamsDictionary();

            paramsDict.Add("CurrentStage", GameStateDataController.Instance().GetCurrentStageIndex().ToString());

            paramsDict.Add("MissionSuccessful", IsSuccess().ToString());
            paramsDict.Add("TeamExtracted", m_teamExtracted.ToString());
            paramsDict.Add("ModeResult", m_modeResults.GetResult(CurrentMissionSetup.Instance().IsUnlockMission()).ToString());
            paramsDict.Add("RewardPercentage", m_modeResults.GetRewardPercentage().ToString());

            ExterminationResults exterminationResults = m_modeResults as ExterminationResults;
            if (exterminationResults != null) {
                paramsDict.Add("WarPoints", exterminationResults.m_warPoints.ToString());
            }

            RepairResults repairResults = m_modeResults as RepairResults;
            if (repairResults != null) {
                paramsDict.Add("Repaired", repairResults.m_numRepaired + "/" + repairResults.m_numInstallations);
            }

            RescueResults rescueResults = m_modeResults as RescueResults;
            if (rescueResults != null) {
                paramsDict.Add("Rescued", rescueResults.m_numSaved + "/" + rescueResults.m_numCivilians);
            }

            LocalSoldierController localSoldierController = LocalSoldierController.Instance();
            PlayerScore playerScore = PlayerScore.Instance();
            int numSoldiers = LocalSoldierController.Instance().GetNumSoldiers();

            // First pass finds the highest damage any single soldier dealt, used as the reference
            // for the minimum share below.
            float maxDamageCaused = 0.0f;
            for (int i = 0; i < numSoldiers; i++) {
                LocalPlayer soldier = localSoldierController.GetSoldier(i);
                maxDamageCaused = Mathf.Max(maxDamageCaused, soldier.GetTotalDamageCausedToEnemies());
            }

            paramsDict.Add("MaxDamageCaused", maxDamageCaused.ToString());

            float totalDamageCaused = 0.0f;

            float[] damageCaused = new float[numSoldiers];
            for (int i = 0; i < numSoldiers; i++) {
                LocalPlayer soldier = localSoldierController.GetSoldier(i);
                // Each soldier's share is floored at half the top damage, so weak contributors
                // still earn XP. Example: damage 100, 20 and 0 gives max 100, shares 100, 50, 50,
                // total 200.
                damageCaused[i] = Mathf.Max(maxDamageCaused * 0.5f, soldier.GetTotalDamageCausedToEnemies());
                totalDamageCaused += damageCaused[i];
            }

            paramsDict.Add("TotalDamageCaused", totalDamageCaused.ToString());            
            int collectedXP = playerScore.GetCollectedXP();

            Debug.LogWarning("collectedXP=" + collectedXP + " totalDamageCaused=" + totalDamageCaused);
            paramsDict.Add("CollectedXP", collectedXP.ToString());
            
            for (int i = 0; i < numSoldiers; i++) {
                LocalPlayer soldier = localSoldierController.GetSoldier(i);

                Health soldierHealth = localSoldierController.GetSoldierHealth(i);
                LocalGrenadeLauncher soldierGrenades = localSoldierController.GetSoldierGrenades(i);                
                                
                int xpEarntThisMission = 0;

                // If nobody dealt damage, the total is zero and every soldier gets 0 XP.
                // Otherwise, with 30 collected XP and the shares above, XP is ceil(15)=15,
                // ceil(7.5)=8 and 8; rounding up can hand out slightly more than was collected.
                if (totalDamageCaused > 0.0f) {
                    xpEarntThisMission = Mathf.CeilToInt(collectedXP * (damageCaused[i] / totalDamageCaused));
                }

                // Health comes from the in-game Health component and the grenade count from the
                // launcher's remaining ammo.
                AddSoldierResult(soldier.GetSoldierData(), soldierHealth.GetHealth(), xpEarntThisMission, soldierGrenades.GetAmmo());

                // Analytics keys number soldiers from 1, not 0.
                paramsDict.Add("Soldier_" + (i + 1) + "_Name", soldier.GetSoldierData().GetName());
                paramsDict.Add("Soldier_" + (i + 1) + "_Level", soldier.GetSoldierData().GetLevel().ToString());
                paramsDict.Add("Soldier_" + (i + 1) + "_Health", soldierHealth.GetHealth().ToString());
                paramsDict.Add("Soldier_" + (i + 1) + "_PrimaryWeapon", soldier.GetSoldierData().GetPrimaryWeapon());
                paramsDict.Add("Soldier_" + (i + 1) + "_SecondaryWeapon", soldier.GetSoldierData().GetSecondaryWeapon());
                paramsDict.Add("Soldier_" + (i + 1) + "_XPEarnt", xpEarntThisMission.ToString());
                paramsDict.Add("Soldier_" + (i + 1) + "_GrenadesRemaining", soldierGrenades.GetAmmo().ToString());
            }

            paramsDict.Add("ResearchPickups", m_researchPickups.ToString());
            paramsDict.Add("CreditPickups", m_creditPickups.ToString());
            // The zomberry count is reported under the GoldPickups key.
            paramsDict.Add("GoldPickups", m_zomberryPickups.ToString());
            paramsDict.Add("WarPointPickups", m_warPointsPickups.ToString());

            AnalyticsTracker.Instance().LogEvent("MissionResults", paramsDict);

            // Bands on the level's difficulty scale: above 0.6666 is HARD, above 0.33333 is
            // MEDIUM, else EASY; a scale of 0.5 gives MEDIUM. The leading space separates it from
            // the mode in the event name.
            string difficulty = " EASY";
            float difficultyScale = CurrentMissionSetup.Instance().GetLevelSpec().m_difficultyScale;
            if (difficultyScale > 0.6666f) {
                difficulty = " HARD";
            }
            else if (difficultyScale > 0.33333f) {
                difficulty = " MEDIUM";
            }

            if (IsSuccess()) {
                FlurryBinding.logEvent("MISSION SUCCESS " + CurrentMissionSetup.Instance().GetMode() + difficulty, false);
            }
            else {
                FlurryBinding.logEvent("MISSION FAILED " + CurrentMissionSetup.Instance().GetMode() + difficulty, false);
            }
        }
    }

    /// <summary>
    /// Premium soldiers are clamped to at least 0.75 health before storing, so their m_health is
    /// never negative; the health loss is measured against the SoldierData's current health before
    /// the mission result is applied.
    /// </summary>
    public void AddSoldierResult(SoldierData soldier, float newHealth, int gainedXP, int numGrenades) {
        SoldierResult soldierResult = new SoldierResult();
        if (soldier.IsPremium()) {
            newHealth = Mathf.Max(0.75f, newHealth);
        }
        soldierResult.m_soldier = soldier;
        soldierResult.m_health = newHealth;
        soldierResult.m_healthLoss = Mathf.Max(soldier.GetHealth() - newHealth, 0.0f);
        soldierResult.m_xp = gainedXP;
        soldierResult.m_numGrenades = numGrenades;
        m_soldierResults.Add(soldierResult);
    }

    /// <summary>
    /// Success needs both extraction and a mode result other than FAILED, judged with the current
    /// setup's unlock-mission flag.
    /// </summary>
    public bool IsSuccess() {
        return m_teamExtracted && (m_modeResults.GetResult(CurrentMissionSetup.Instance().IsUnlockMission() ) != eModeResult.FAILED);        
    }

    public float GetSoldierHealthLoss() { 
        float healthLoss = 0.0f;
        for (int i = 0; i < m_soldierResults.Count; i++) {
            healthLoss += m_soldierResults[i].m_healthLoss;
        }
        return healthLoss; 
    }

    /// <summary>
    /// True if any of the four pickup counters is above zero.
    /// </summary>
    public bool HasPickedUpReward() { return m_creditPickups > 0 || m_zomberryPickups > 0 || m_researchPickups > 0 || m_warPointsPickups > 0; }
    public int GetNumSoldiers() { return m_soldierResults.Count; }    

    public void OnCreditsPickup() { ++m_creditPickups; }
    public void OnZomberryPickup() { ++m_zomberryPickups;}
    public void OnResearchPickup() { ++m_researchPickups;}
    public void OnWarPointsPickup() { ++m_warPointsPickups; }

    /// <summary>
    /// The counters store pickup counts; credits, research and war points are scaled by their
    /// per-pickup parameters, while zomberries are returned as the raw count.
    /// </summary>
    public int GetCreditsPickedUp() { return m_creditPickups * MetaGameParams.Instance().m_creditsPerPickup; }
    public int GetResearchPointsPickedUp() { return m_researchPickups * ResearchPot.Instance().m_researchPointsPerPickup; }
    public int GetWarPointsPickedUp() { return m_warPointsPickups * WarPointParams.Instance().m_warPointsPerPickup; }
    public int GetZomberriesPickedUp() { return m_zomberryPickups; }

    /// <summary>
    /// Incremented by the On...Pickup methods and reset only by Clear.
    /// </summary>
    private int m_researchPickups = 0;
    private int m_creditPickups = 0;
    private int m_zomberryPickups = 0;
    private int m_warPointsPickups = 0;

}
