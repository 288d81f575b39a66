/*
 * Holds tunable difficulty curves, one NormalisedAnimationCurve per gameplay factor, and writes
 * them to or reads them from a tweak profile. Awake publishes the component through a static
 * instance so other code can read the curves. OnSaveTweaks and OnLoadTweaks both push a
 * "DifficultySettings" path, visit every curve under a key equal to its field name in the same
 * order, and pop the path again, so saved and loaded values line up one to one.
 */
using UnityEngine;

internal class DifficultySettings : MonoBehaviour  {

    //Mission difficulty settings
    public NormalisedAnimationCurve m_averageHealthLossToDifficultyDelta = new NormalisedAnimationCurve();
    /// <summary>
    /// Each public curve is created with a default instance, so callers never see a null curve even
    /// before any profile has been loaded.
    /// </summary>
    public NormalisedAnimationCurve m_playerDamageFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_numSoldiersToExtraDifficulty = new NormalisedAnimationCurve();

    /// <summary>
    /// Curves are grouped by what they tune: general mission values first, then per-enemy-type
    /// groups with matching naming.
    /// </summary>
    public NormalisedAnimationCurve m_sideMissionInfectionLevel = new NormalisedAnimationCurve();

    public NormalisedAnimationCurve m_enemyCoverage = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_enemyRespawnTimeFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_enemyMaxNumRespawnsFactor = new NormalisedAnimationCurve();

    /// <summary>
    /// Blender, bomb, bull, soldier and zombie groups follow; bomb, bull, soldier and zombie each
    /// end with a PlayerBulletFactor curve.
    /// </summary>
    public NormalisedAnimationCurve m_blenderAttackSpeedFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_blenderDamagePerHitFactor = new NormalisedAnimationCurve();

    public NormalisedAnimationCurve m_bombAttackSpeedFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_bombDamageFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_bombPlayerBulletFactor = new NormalisedAnimationCurve();

    public NormalisedAnimationCurve m_bullAttackSpeedFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_bullDamageFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_bullTimeBetweenChargesFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_bullPlayerBulletFactor = new NormalisedAnimationCurve();
    
    public NormalisedAnimationCurve m_soldierDamageFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_soldierRecoilFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_soldierPlayerBulletFactor = new NormalisedAnimationCurve();

    public NormalisedAnimationCurve m_zombieAttackSpeedFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_zombieDamageFactor = new NormalisedAnimationCurve();    
    public NormalisedAnimationCurve m_zombieMaxDamageFactor = new NormalisedAnimationCurve();
    public NormalisedAnimationCurve m_zombiePlayerBulletFactor = new NormalisedAnimationCurve();

    /// <summary>
    /// Overwritten by each Awake, so with several components the last one to wake is returned.
    /// </summary>
    private static DifficultySettings g_instance = null;
    public static DifficultySettings Instance() { return g_instance; }

    private void Awake() {
        g_instance = this;
    }

    /// <summary>
    /// Every curve is saved under a key identical to its field name; a curve added to the class
    /// must also be added here and in OnLoadTweaks with the same key, or it will not be stored and
    /// restored.
    /// </summary>
    private void OnSaveTweaks(SaveProfileUtil profile) {
        // Pushing the path scopes all keys below under DifficultySettings, keeping them apart from
        // other entries in the same profile.
        profile.PushPath("DifficultySettings");
        m_averageHealthLossToDifficultyDelta.SaveToProfile("m_averageHealthLossToDifficultyDelta", profile);
        m_playerDamageFactor.SaveToProfile("m_playerDamageFactor", profile);
        m_numSoldiersToExtraDifficulty.SaveToProfile("m_numSoldiersToExtraDifficulty", profile);
        m_sideMissionInfectionLevel.SaveToProfile("m_sideMissionInfectionLevel", profile);
        m_enemyCoverage.SaveToProfile("m_enemyCoverage", profile);
        m_enemyRespawnTimeFactor.SaveToProfile("m_enemyRespawnTimeFactor", profile);
        m_enemyMaxNumRespawnsFactor.SaveToProfile("m_enemyMaxNumRespawnsFactor", profile);
        m_blenderAttackSpeedFactor.SaveToProfile("m_blenderAttackSpeedFactor", profile);
        m_blenderDamagePerHitFactor.SaveToProfile("m_blenderDamagePerHitFactor", profile);
        m_bombAttackSpeedFactor.SaveToProfile("m_bombAttackSpeedFactor", profile);
        m_bombDamageFactor.SaveToProfile("m_bombDamageFactor", profile);
        m_bombPlayerBulletFactor.SaveToProfile("m_bombPlayerBulletFactor", profile);
        m_bullAttackSpeedFactor.SaveToProfile("m_bullAttackSpeedFactor", profile);
        m_bullDamageFactor.SaveToProfile("m_bullDamageFactor", profile);
        m_bullTimeBetweenChargesFactor.SaveToProfile("m_bullTimeBetweenChargesFactor", profile);
        m_bullPlayerBulletFactor.SaveToProfile("m_bullPlayerBulletFactor", profile);
        m_soldierDamageFactor.SaveToProfile("m_soldierDamageFactor", profile);
        m_soldierRecoilFactor.SaveToProfile("m_soldierRecoilFactor", profile);
        m_soldierPlayerBulletFactor.SaveToProfile("m_soldierPlayerBulletFactor", profile);
        m_zombieAttackSpeedFactor.SaveToProfile("m_zombieAttackSpeedFactor", profile);
        m_zombieDamageFactor.SaveToProfile("m_zombieDamageFactor", profile);
        m_zombieMaxDamageFactor.SaveToProfile("m_zombieMaxDamageFactor", profile);
        m_zombiePlayerBulletFactor.SaveToProfile("m_zombiePlayerBulletFactor", profile);        
        // Pops the path pushed at the start so later writes to the same profile are not nested
        // under DifficultySettings.
        profile.PopPath();
    }

    /// <summary>
    /// Mirrors OnSaveTweaks key for key; a key that differs from the saved one means that curve is
    /// not restored from the profile.
    /// </summary>
    private void OnLoadTweaks(LoadProfileUtil profile) {
        profile.PushPath("DifficultySettings");
        m_averageHealthLossToDifficultyDelta.LoadFromProfile("m_averageHealthLossToDifficultyDelta", profile);
        m_playerDamageFactor.LoadFromProfile("m_playerDamageFactor", profile);
        m_numSoldiersToExtraDifficulty.LoadFromProfile("m_numSoldiersToExtraDifficulty", profile);
        m_sideMissionInfectionLevel.LoadFromProfile("m_sideMissionInfectionLevel", profile);
        m_enemyCoverage.LoadFromProfile("m_enemyCoverage", profile);
        m_enemyRespawnTimeFactor.LoadFromProfile("m_enemyRespawnTimeFactor", profile);
        m_enemyMaxNumRespawnsFactor.LoadFromProfile("m_enemyMaxNumRespawnsFactor", profile);
        m_blenderAttackSpeedFactor.LoadFromProfile("m_blenderAttackSpeedFactor", profile);
        m_blenderDamagePerHitFactor.LoadFromProfile("m_blenderDamagePerHitFactor", profile);
        m_bombAttackSpeedFactor.LoadFromProfile("m_bombAttackSpeedFactor", profile);
        m_bombDamageFactor.LoadFromProfile("m_bombDamageFactor", profile);
        m_bombPlayerBulletFactor.LoadFromProfile("m_bombPlayerBulletFactor", profile);
        m_bullAttackSpeedFactor.LoadFromProfile("m_bullAttackSpeedFactor", profile);
        m_bullDamageFactor.LoadFromProfile("m_bullDamageFactor", profile);
        m_bullTimeBetweenChargesFactor.LoadFromProfile("m_bullTimeBetweenChargesFactor", profile);
        m_bullPlayerBulletFactor.LoadFromProfile("m_bullPlayerBulletFactor", profile);
        m_soldierDamageFactor.LoadFromProfile("m_soldierDamageFactor", profile);
        m_soldierRecoilFactor.LoadFromProfile("m_soldierRecoilFactor", profile);
        m_soldierPlayerBulletFactor.LoadFromProfile("m_soldierPlayerBulletFactor", profile);
        m_zombieAttackSpeedFactor.LoadFromProfile("m_zombieAttackSpeedFactor", profile);
        m_zombieDamageFactor.LoadFromProfile("m_zombieDamageFactor", profile);
        m_zombieMaxDamageFactor.LoadFromProfile("m_zombieMaxDamageFactor", profile);
        m_zombiePlayerBulletFactor.LoadFromProfile("m_zombiePlayerBulletFactor", profile);

        // Balances the PushPath at the start of this method, restoring the profile's path for
        // whatever reads next.
        profile.PopPath();
    }
}
