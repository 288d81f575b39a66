/*
 * Holds the tunable values behind each purchasable product: how much gold, credits or research a
 * pack gives, how long timed offers last, the soldier setup, display sort scores and gold prices.
 * Switch-based getters map a Purchases.eProduct to its field, and return 0 or an empty string for
 * any product they don't cover. Awake publishes the most recent instance through a static field
 * that Instance() returns. OnSaveTweaks and OnLoadTweaks write and read the same keys under an
 * "InAppPurchaseParams" path. WriteValues prints the values, next to store prices from Purchases,
 * as CSV rows.
 */
using UnityEngine;

/// <summary>
/// As a MonoBehaviour, its public fields are serialised by Unity, so values set in the inspector
/// replace these initialisers on a placed component. Loaded tweaks can then overwrite them again.
/// </summary>
public class InAppPurchaseParams : MonoBehaviour
{
	//Gold packs
	public int m_goldPack1 = 30;
	public int m_goldPack2 = 65;
	public int m_goldPack3 = 145;
	public int m_goldPack4 = 350;
	public int m_goldPack5 = 1200;
	public int m_goldPack6 = 3400;
	/// <summary>
	/// Starts at 0, unlike the fixed gold scores further down, and is still saved and loaded with
	/// them.
	/// </summary>
	public int m_sortScoreGold3 = 0; //Assigned dynamically
	
	//Credit Packs
	public int m_creditsPack1 = 500;
	/// <summary>
	/// Returned by GetCreditsInPack and printed in the Credits column of WriteValues. The gold
	/// price of each pack is a separate field further down.
	/// </summary>
	public int m_creditsPack2 = 1100;
	public int m_creditsPack3 = 2750;
	public int m_creditsPack4 = 6000;
	public int m_creditsPack5 = 12000;
	public int m_creditsPack6 = 25000;
	public int m_sortScoreCredits3 = 0; //Assigned dynamically
	
	//RP Packs
	public int m_researchPack1 = 250;
	public int m_researchPack2 = 750;
	/// <summary>
	/// The three research packs have no fourth to sixth entry, so GetResearchPointsInPack maps only
	/// RESEARCH_PACK_1 to 3.
	/// </summary>
	public int m_researchPack3 = 5000;
	
	/// <summary>
	/// Research packs 2 and 3 get fixed scores of 1 and 2 further down, so only pack 1 is left at 0
	/// here.
	/// </summary>
	public int m_sortScoreResearch1 = 0; //Assigned dynamically

	//Special Offers
	
	//XP Boost
	public float m_xpBoost1ExpiryInDays = 3.0f;
	/// <summary>
	/// These durations are floats, so fractional days such as 0.5 survive a save and load. The
	/// soldier limits below are whole mission counts instead.
	/// </summary>
	public float m_xpBoost2ExpiryInDays = 3.0f;

	//Rapier
	public float m_rapierExpiryInDays = 7.0f;

	//Grenades
	public float m_grenadesExpiryInDays = 7.0f;

	//Soldier Pack
	public int m_soldier1ExpiryInMissions = 10;
	/// <summary>
	/// Soldiers expire by mission count rather than days. GetExpiryInDays therefore returns 0 for
	/// SOLDIER_1 and SOLDIER_2, while GetExpiryInMissions returns 10 and 15 by default.
	/// </summary>
	public int m_soldier2ExpiryInMissions = 15;
	
	/// <summary>
	/// OnSaveTweaks converts every sort score with Convert.ToByte. Each one must stay within 0 to
	/// 255 when saving, or the conversion throws OverflowException and the rest of the save is
	/// skipped.
	/// </summary>
	public int m_sortScoreSoldier1 = 0; //Assigned dynamically
	public int m_sortScoreSoldier2 = 0; //Assigned dynamically
	public int m_sortScoreRapier1 = 0; //Assigned dynamically
	public int m_sortScoreGrenades1 = 0; //Assigned dynamically

	//XP Boost 
	public float m_xpBoost1Amount = 0.25f;
	/// <summary>
	/// Returned by GetBoostAmount and also written into the item label of the XP rows in
	/// WriteValues, for example "XP Boost 0.25".
	/// </summary>
	public float m_xpBoost2Amount = 1.0f;

	/// <summary>
	/// Unlike the other special offers, the two XP boosts start with fixed non-zero scores instead
	/// of 0.
	/// </summary>
	public int m_sortScoreXpBoost1 = 2;
	public int m_sortScoreXpBoost2 = 3;

	//Soldier Pack
	public int m_soldier1Level = 20;
	/// <summary>
	/// Returned by GetSoldierLevel, which gives 0 for any product that is not one of the two
	/// soldiers.
	/// </summary>
	public int m_soldier2Level = 30;
	/// <summary>
	/// Returned unchanged by GetSoldierPrimaryWeapon and GetSoldierSecondaryWeapon. By default both
	/// soldiers share a primary and differ only in the secondary.
	/// </summary>
	public string m_soldier1PrimaryWeapon = "M60";
	public string m_soldier2PrimaryWeapon = "M60";
	public string m_soldier1SecondaryWeapon = "SteyrAug";
	public string m_soldier2SecondaryWeapon = "Jackhammer";
	
	/// <summary>
	/// Read by GetSortScore for HEALTH_PACK_1. Like the other dynamic scores, it is 0 until
	/// assigned or loaded.
	/// </summary>
	public int m_sortScoreHealth1 = 0; //Assigned dynamically
	
	//Health Pack
	public int m_numHealthPacks1 = 5;

	//Everything else
	public int m_sortScoreGold1 = 2;
	/// <summary>
	/// Default gold scores for packs 1 to 6 are 2, 1, dynamic, 3, 4 and 5. The credits scores below
	/// repeat the same pattern.
	/// </summary>
	public int m_sortScoreGold2 = 1;
	public int m_sortScoreGold4 = 3;
	public int m_sortScoreGold5 = 4;
	public int m_sortScoreGold6 = 5;
	public int m_sortScoreCredits1 = 2;
	public int m_sortScoreCredits2 = 1;
	public int m_sortScoreCredits4 = 3;
	public int m_sortScoreCredits5 = 4;
	public int m_sortScoreCredits6 = 5;
	public int m_sortScoreResearch2 = 1;
	/// <summary>
	/// With these defaults, the three research scores read 0, 1 and 2 until pack 1 is assigned.
	/// </summary>
	public int m_sortScoreResearch3 = 2;

	/// <summary>
	/// Gold price of each non-gold product, returned by GetGoldCost and printed in the Gold column
	/// of WriteValues. Gold packs have no entry, so GetGoldCost gives 0 for them.
	/// </summary>
	public int m_creditsPack1GoldCost = 1;
	public int m_creditsPack2GoldCost = 2;
	public int m_creditsPack3GoldCost = 3;
	public int m_creditsPack4GoldCost = 4;
	public int m_creditsPack5GoldCost = 5;
	public int m_creditsPack6GoldCost = 6;
	public int m_researchPack1GoldCost = 1;
	public int m_researchPack2GoldCost = 2;
	public int m_researchPack3GoldCost = 3;
	public int m_xpBoost1GoldCost = 1;
	public int m_xpBoost2GoldCost = 2;
	public int m_rapierGoldCost = 1;
	public int m_grenadesGoldCost = 2;
	public int m_soldier1GoldCost = 1;
	public int m_soldier2GoldCost = 2;
	/// <summary>
	/// The single health pack offer has the highest default gold price here, 4, above the soldier,
	/// rapier, grenade and boost prices.
	/// </summary>
	public int m_healthGoldCost = 4;

	//This tweakable is used to set whether pirated builds can buy packs.
	public	bool	m_allowPiratePurchases = true;

	/// <summary>
	/// Shared by every caller of Instance(). It holds null until some instance's Awake runs.
	/// </summary>
	static InAppPurchaseParams	g_instance = null;

	/// <summary>
	/// Each instance overwrites the static on Awake, so with several components in a scene the one
	/// that woke last is what Instance() returns.
	/// </summary>
	private void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// Not called anywhere in this class. It writes every tweak except m_allowPiratePurchases, so
	/// that flag keeps its inspector or default value across save and load.
	/// </summary>
	void OnSaveTweaks(SaveProfileUtil profile)
	{
		// Nests every key that follows under this path. The PopPath at the end must stay paired
		// with it, or later writers would add their keys inside this section.
		profile.PushPath("InAppPurchaseParams");

		// The same key names and the same SerialiseValue calls appear in OnLoadTweaks. Renaming a
		// key on one side only means the other side can no longer find that value.
		profile.SerialiseValue("m_goldPack1", ref m_goldPack1);
		profile.SerialiseValue("m_goldPack2", ref m_goldPack2);
		profile.SerialiseValue("m_goldPack3", ref m_goldPack3);
		profile.SerialiseValue("m_goldPack4", ref m_goldPack4);
		profile.SerialiseValue("m_goldPack5", ref m_goldPack5);
		profile.SerialiseValue("m_goldPack6", ref m_goldPack6);
		profile.SerialiseValue("m_creditsPack1", ref m_creditsPack1);
		profile.SerialiseValue("m_creditsPack2", ref m_creditsPack2);
		profile.SerialiseValue("m_creditsPack3", ref m_creditsPack3);
		profile.SerialiseValue("m_creditsPack4", ref m_creditsPack4);
		profile.SerialiseValue("m_creditsPack5", ref m_creditsPack5);
		profile.SerialiseValue("m_creditsPack6", ref m_creditsPack6);
		profile.SerialiseValue("m_researchPack1", ref m_researchPack1);
		profile.SerialiseValue("m_researchPack2", ref m_researchPack2);
		profile.SerialiseValue("m_researchPack3", ref m_researchPack3);
		profile.SerialiseValue("m_xpBoost1ExpiryInDays", ref m_xpBoost1ExpiryInDays);
		profile.SerialiseValue("m_xpBoost2ExpiryInDays", ref m_xpBoost2ExpiryInDays);
		profile.SerialiseValue("m_rapierExpiryInDays", ref m_rapierExpiryInDays);
		profile.SerialiseValue("m_grenadesExpiryInDays", ref m_grenadesExpiryInDays);
		profile.SerialiseValue("m_soldier1ExpiryInMissions", ref m_soldier1ExpiryInMissions);
		profile.SerialiseValue("m_soldier2ExpiryInMissions", ref m_soldier2ExpiryInMissions);
		profile.SerialiseValue("m_xpBoost1Amount", ref m_xpBoost1Amount);
		profile.SerialiseValue("m_xpBoost2Amount", ref m_xpBoost2Amount);
		profile.SerialiseValue("m_soldier1Level", ref m_soldier1Level);
		profile.SerialiseValue("m_soldier2Level", ref m_soldier2Level);
		// Weapon names go through the same SerialiseValue overloads with a string reference,
		// alongside the int and float values above.
		profile.SerialiseValue("m_soldier1PrimaryWeapon", ref m_soldier1PrimaryWeapon);
		profile.SerialiseValue("m_soldier2PrimaryWeapon", ref m_soldier2PrimaryWeapon);
		profile.SerialiseValue("m_soldier1SecondaryWeapon", ref m_soldier1SecondaryWeapon);
		profile.SerialiseValue("m_soldier2SecondaryWeapon", ref m_soldier2SecondaryWeapon);
		profile.SerialiseValue("m_numHealthPacks1", ref m_numHealthPacks1);
		profile.SerialiseValue("m_creditsPack1GoldCost", ref m_creditsPack1GoldCost);
		profile.SerialiseValue("m_creditsPack2GoldCost", ref m_creditsPack2GoldCost);
		profile.SerialiseValue("m_creditsPack3GoldCost", ref m_creditsPack3GoldCost);
		profile.SerialiseValue("m_creditsPack4GoldCost", ref m_creditsPack4GoldCost);
		profile.SerialiseValue("m_creditsPack5GoldCost", ref m_creditsPack5GoldCost);
		profile.SerialiseValue("m_creditsPack6GoldCost", ref m_creditsPack6GoldCost);
		profile.SerialiseValue("m_researchPack1GoldCost", ref m_researchPack1GoldCost);
		profile.SerialiseValue("m_researchPack2GoldCost", ref m_researchPack2GoldCost);
		profile.SerialiseValue("m_researchPack3GoldCost", ref m_researchPack3GoldCost);
		profile.SerialiseValue("m_xpBoost1GoldCost", ref m_xpBoost1GoldCost);
		profile.SerialiseValue("m_xpBoost2GoldCost", ref m_xpBoost2GoldCost);
		profile.SerialiseValue("m_rapierGoldCost", ref m_rapierGoldCost);
		profile.SerialiseValue("m_grenadesGoldCost", ref m_grenadesGoldCost);
		profile.SerialiseValue("m_soldier1GoldCost", ref m_soldier1GoldCost);
		profile.SerialiseValue("m_soldier2GoldCost", ref m_soldier2GoldCost);
		profile.SerialiseValue("m_healthGoldCost", ref m_healthGoldCost);

		// Sort scores are written through AddValue as single bytes instead of SerialiseValue. A
		// score of 300 or of -1 makes Convert.ToByte throw rather than wrap.
		profile.AddValue("m_sortScoreGold1", System.Convert.ToByte(this.m_sortScoreGold1));
		profile.AddValue("m_sortScoreGold2", System.Convert.ToByte(this.m_sortScoreGold2));
		// The dynamically assigned scores are saved as well, so whatever value they hold at save
		// time, including 0, comes back on load.
		profile.AddValue("m_sortScoreGold3", System.Convert.ToByte(this.m_sortScoreGold3));
		profile.AddValue("m_sortScoreGold4", System.Convert.ToByte(this.m_sortScoreGold4));
		profile.AddValue("m_sortScoreGold5", System.Convert.ToByte(this.m_sortScoreGold5));
		profile.AddValue("m_sortScoreGold6", System.Convert.ToByte(this.m_sortScoreGold6));
		profile.AddValue("m_sortScoreCredits1", System.Convert.ToByte(this.m_sortScoreCredits1));
		profile.AddValue("m_sortScoreCredits2", System.Convert.ToByte(this.m_sortScoreCredits2));
		profile.AddValue("m_sortScoreCredits3", System.Convert.ToByte(this.m_sortScoreCredits3));
		profile.AddValue("m_sortScoreCredits4", System.Convert.ToByte(this.m_sortScoreCredits4));
		profile.AddValue("m_sortScoreCredits5", System.Convert.ToByte(this.m_sortScoreCredits5));
		profile.AddValue("m_sortScoreCredits6", System.Convert.ToByte(this.m_sortScoreCredits6));
		profile.AddValue("m_sortScoreResearch1", System.Convert.ToByte(this.m_sortScoreResearch1));
		profile.AddValue("m_sortScoreResearch2", System.Convert.ToByte(this.m_sortScoreResearch2));
		profile.AddValue("m_sortScoreResearch3", System.Convert.ToByte(this.m_sortScoreResearch3));
		profile.AddValue("m_sortScoreSoldier1", System.Convert.ToByte(this.m_sortScoreSoldier1));
		profile.AddValue("m_sortScoreSoldier2", System.Convert.ToByte(this.m_sortScoreSoldier2));
		profile.AddValue("m_sortScoreRapier1", System.Convert.ToByte(this.m_sortScoreRapier1));
		profile.AddValue("m_sortScoreGrenades1", System.Convert.ToByte(this.m_sortScoreGrenades1));
		profile.AddValue("m_sortScoreXpBoost1", System.Convert.ToByte(this.m_sortScoreXpBoost1));
		profile.AddValue("m_sortScoreXpBoost2", System.Convert.ToByte(this.m_sortScoreXpBoost2));
		profile.AddValue("m_sortScoreHealth1", System.Convert.ToByte(this.m_sortScoreHealth1));

		// Closes the path opened at the start. Any early exit between the two would leave the
		// profile nested inside "InAppPurchaseParams".
		profile.PopPath();
	}

	/// <summary>
	/// Mirrors OnSaveTweaks key for key, and also skips m_allowPiratePurchases. It replaces each
	/// field with the stored value for its key.
	/// </summary>
	void OnLoadTweaks(LoadProfileUtil profile)
	{
		// Must use the same path string as OnSaveTweaks, or none of the keys below resolve to what
		// was saved.
		profile.PushPath("InAppPurchaseParams");

		// Each call reads into the field by reference, with the same names and types that
		// OnSaveTweaks wrote.
		profile.SerialiseValue("m_goldPack1", ref m_goldPack1);
		profile.SerialiseValue("m_goldPack2", ref m_goldPack2);
		profile.SerialiseValue("m_goldPack3", ref m_goldPack3);
		profile.SerialiseValue("m_goldPack4", ref m_goldPack4);
		profile.SerialiseValue("m_goldPack5", ref m_goldPack5);
		profile.SerialiseValue("m_goldPack6", ref m_goldPack6);
		profile.SerialiseValue("m_creditsPack1", ref m_creditsPack1);
		profile.SerialiseValue("m_creditsPack2", ref m_creditsPack2);
		profile.SerialiseValue("m_creditsPack3", ref m_creditsPack3);
		profile.SerialiseValue("m_creditsPack4", ref m_creditsPack4);
		profile.SerialiseValue("m_creditsPack5", ref m_creditsPack5);
		profile.SerialiseValue("m_creditsPack6", ref m_creditsPack6);
		profile.SerialiseValue("m_researchPack1", ref m_researchPack1);
		profile.SerialiseValue("m_researchPack2", ref m_researchPack2);
		profile.SerialiseValue("m_researchPack3", ref m_researchPack3);
		profile.SerialiseValue("m_xpBoost1ExpiryInDays", ref m_xpBoost1ExpiryInDays);
		profile.SerialiseValue("m_xpBoost2ExpiryInDays", ref m_xpBoost2ExpiryInDays);
		profile.SerialiseValue("m_rapierExpiryInDays", ref m_rapierExpiryInDays);
		profile.SerialiseValue("m_grenadesExpiryInDays", ref m_grenadesExpiryInDays);
		profile.SerialiseValue("m_soldier1ExpiryInMissions", ref m_soldier1ExpiryInMissions);
		profile.SerialiseValue("m_soldier2ExpiryInMissions", ref m_soldier2ExpiryInMissions);
		profile.SerialiseValue("m_xpBoost1Amount", ref m_xpBoost1Amount);
		profile.SerialiseValue("m_xpBoost2Amount", ref m_xpBoost2Amount);
		profile.SerialiseValue("m_soldier1Level", ref m_soldier1Level);
		profile.SerialiseValue("m_soldier2Level", ref m_soldier2Level);
		profile.SerialiseValue("m_soldier1PrimaryWeapon", ref m_soldier1PrimaryWeapon);
		profile.SerialiseValue("m_soldier2PrimaryWeapon", ref m_soldier2PrimaryWeapon);
		profile.SerialiseValue("m_soldier1SecondaryWeapon", ref m_soldier1SecondaryWeapon);
		profile.SerialiseValue("m_soldier2SecondaryWeapon", ref m_soldier2SecondaryWeapon);
		profile.SerialiseValue("m_numHealthPacks1", ref m_numHealthPacks1);
		profile.SerialiseValue("m_creditsPack1GoldCost", ref m_creditsPack1GoldCost);
		profile.SerialiseValue("m_creditsPack2GoldCost", ref m_creditsPack2GoldCost);
		profile.SerialiseValue("m_creditsPack3GoldCost", ref m_creditsPack3GoldCost);
		profile.SerialiseValue("m_creditsPack4GoldCost", ref m_creditsPack4GoldCost);
		profile.SerialiseValue("m_creditsPack5GoldCost", ref m_creditsPack5GoldCost);
		profile.SerialiseValue("m_creditsPack6GoldCost", ref m_creditsPack6GoldCost);
		profile.SerialiseValue("m_researchPack1GoldCost", ref m_researchPack1GoldCost);
		profile.SerialiseValue("m_researchPack2GoldCost", ref m_researchPack2GoldCost);
		profile.SerialiseValue("m_researchPack3GoldCost", ref m_researchPack3GoldCost);
		profile.SerialiseValue("m_xpBoost1GoldCost", ref m_xpBoost1GoldCost);
		profile.SerialiseValue("m_xpBoost2GoldCost", ref m_xpBoost2GoldCost);
		profile.SerialiseValue("m_rapierGoldCost", ref m_rapierGoldCost);
		profile.SerialiseValue("m_grenadesGoldCost", ref m_grenadesGoldCost);
		profile.SerialiseValue("m_soldier1GoldCost", ref m_soldier1GoldCost);
		profile.SerialiseValue("m_soldier2GoldCost", ref m_soldier2GoldCost);
		profile.SerialiseValue("m_healthGoldCost", ref m_healthGoldCost);

		// Each score is read back as a byte and cast, then widened into the int field. Saved
		// values therefore round-trip only within 0 to 255, matching the Convert.ToByte on save.
		m_sortScoreGold1 = (byte)profile.GetValue("m_sortScoreGold1", typeof(byte));
		m_sortScoreGold2 = (byte)profile.GetValue("m_sortScoreGold2", typeof(byte));
		m_sortScoreGold3 = (byte)profile.GetValue("m_sortScoreGold3", typeof(byte));
		m_sortScoreGold4 = (byte)profile.GetValue("m_sortScoreGold4", typeof(byte));
		m_sortScoreGold5 = (byte)profile.GetValue("m_sortScoreGold5", typeof(byte));
		m_sortScoreGold6 = (byte)profile.GetValue("m_sortScoreGold6", typeof(byte));
		m_sortScoreCredits1 = (byte)profile.GetValue("m_sortScoreCredits1", typeof(byte));
		m_sortScoreCredits2 = (byte)profile.GetValue("m_sortScoreCredits2", typeof(byte));
		m_sortScoreCredits3 = (byte)profile.GetValue("m_sortScoreCredits3", typeof(byte));
		m_sortScoreCredits4 = (byte)profile.GetValue("m_sortScoreCredits4", typeof(byte));
		m_sortScoreCredits5 = (byte)profile.GetValue("m_sortScoreCredits5", typeof(byte));
		m_sortScoreCredits6 = (byte)profile.GetValue("m_sortScoreCredits6", typeof(byte));
		m_sortScoreResearch1 = (byte)profile.GetValue("m_sortScoreResearch1", typeof(byte));
		m_sortScoreResearch2 = (byte)profile.GetValue("m_sortScoreResearch2", typeof(byte));
		m_sortScoreResearch3 = (byte)profile.GetValue("m_sortScoreResearch3", typeof(byte));
		m_sortScoreSoldier1 = (byte)profile.GetValue("m_sortScoreSoldier1", typeof(byte));
		m_sortScoreSoldier2 = (byte)profile.GetValue("m_sortScoreSoldier2", typeof(byte));
		m_sortScoreRapier1 = (byte)profile.GetValue("m_sortScoreRapier1", typeof(byte));
		m_sortScoreGrenades1 = (byte)profile.GetValue("m_sortScoreGrenades1", typeof(byte));
		m_sortScoreXpBoost1 = (byte)profile.GetValue("m_sortScoreXpBoost1", typeof(byte));
		m_sortScoreXpBoost2 = (byte)profile.GetValue("m_sortScoreXpBoost2", typeof(byte));
		m_sortScoreHealth1 = (byte)profile.GetValue("m_sortScoreHealth1", typeof(byte));

		// Pairs with the PushPath above, leaving the profile at the level it had on entry.
		profile.PopPath();
	}

	/// <summary>
	/// Maps each of the six gold pack products to its amount. For example, GOLD_PACK_3 gives 145 by
	/// default.
	/// </summary>
	public int GetGoldInPack(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.GOLD_PACK_1:
				return m_goldPack1;
				
			case Purchases.eProduct.GOLD_PACK_2:
				return m_goldPack2;

			case Purchases.eProduct.GOLD_PACK_3:
				return m_goldPack3;

			case Purchases.eProduct.GOLD_PACK_4:
				return m_goldPack4;

			case Purchases.eProduct.GOLD_PACK_5:
				return m_goldPack5;

			case Purchases.eProduct.GOLD_PACK_6:
				return m_goldPack6;

			// Any non-gold product, such as CREDITS_PACK_1, lands here and yields 0 gold rather
			// than an error.
			default:
				return 0;
		}
	}

	/// <summary>
	/// Same shape as GetGoldInPack, limited to the six credit packs. For example, CREDITS_PACK_4
	/// gives 6000 by default.
	/// </summary>
	public int GetCreditsInPack(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.CREDITS_PACK_1:
				return m_creditsPack1;

			case Purchases.eProduct.CREDITS_PACK_2:
				return m_creditsPack2;

			case Purchases.eProduct.CREDITS_PACK_3:
				return m_creditsPack3;

			case Purchases.eProduct.CREDITS_PACK_4:
				return m_creditsPack4;

			case Purchases.eProduct.CREDITS_PACK_5:
				return m_creditsPack5;

			case Purchases.eProduct.CREDITS_PACK_6:
				return m_creditsPack6;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Covers only the three research packs. Every other product returns 0.
	/// </summary>
	public int GetResearchPointsInPack(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.RESEARCH_PACK_1:
				return m_researchPack1;

			case Purchases.eProduct.RESEARCH_PACK_2:
				return m_researchPack2;

			case Purchases.eProduct.RESEARCH_PACK_3:
				return m_researchPack3;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Covers the two XP boosts, the rapier and the grenades. Soldiers and all packs fall to the
	/// default case.
	/// </summary>
	public float GetExpiryInDays(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.XP_BOOST_1:
				return m_xpBoost1ExpiryInDays;

			case Purchases.eProduct.XP_BOOST_2:
				return m_xpBoost2ExpiryInDays;

			case Purchases.eProduct.RAPIER_1:
				return m_rapierExpiryInDays;

			case Purchases.eProduct.GRENADES_1:
				return m_grenadesExpiryInDays;

			// The default case returns 0 days. For example, GetExpiryInDays(SOLDIER_1) is 0 even
			// though that offer expires after 10 missions.
			default:
				return 0;
		}
	}

	/// <summary>
	/// The mission-based counterpart of GetExpiryInDays, defined only for the two soldier products.
	/// </summary>
	public int GetExpiryInMissions(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.SOLDIER_1:
				return m_soldier1ExpiryInMissions;

			case Purchases.eProduct.SOLDIER_2:
				return m_soldier2ExpiryInMissions;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns the boost amount for XP_BOOST_1 or XP_BOOST_2 (0.25 and 1.0 by default), and 0 for
	/// every other product.
	/// </summary>
	public float GetBoostAmount(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.XP_BOOST_1:
				return m_xpBoost1Amount;

			case Purchases.eProduct.XP_BOOST_2:
				return m_xpBoost2Amount;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns the level for SOLDIER_1 or SOLDIER_2 (20 and 30 by default), and 0 for everything
	/// else.
	/// </summary>
	public int GetSoldierLevel(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.SOLDIER_1:
				return m_soldier1Level;

			case Purchases.eProduct.SOLDIER_2:
				return m_soldier2Level;

			default:
				return 0;
		}
	}

	/// <summary>
	/// Gives the configured primary weapon string for either soldier product.
	/// </summary>
	public string GetSoldierPrimaryWeapon(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.SOLDIER_1:
				return m_soldier1PrimaryWeapon;

			case Purchases.eProduct.SOLDIER_2:
				return m_soldier2PrimaryWeapon;

			// Non-soldier products get an empty string rather than null.
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Same mapping as GetSoldierPrimaryWeapon, using the secondary weapon fields, so SOLDIER_2
	/// gives "Jackhammer" by default.
	/// </summary>
	public string GetSoldierSecondaryWeapon(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.SOLDIER_1:
				return m_soldier1SecondaryWeapon;

			case Purchases.eProduct.SOLDIER_2:
				return m_soldier2SecondaryWeapon;

			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Only HEALTH_PACK_1 is mapped, giving 5 by default. Every other product gives 0.
	/// </summary>
	public int GetNumHealthPacks(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.HEALTH_PACK_1:
				return m_numHealthPacks1;

			default:
				return 0;
		}
	}

	/// <summary>
	/// The one getter that covers all 22 products with a sort score field. Each case matches one
	/// AddValue key saved in OnSaveTweaks.
	/// </summary>
	public int GetSortScore(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.GOLD_PACK_1:
				return m_sortScoreGold1;
			case Purchases.eProduct.GOLD_PACK_2:
				return m_sortScoreGold2;
			case Purchases.eProduct.GOLD_PACK_3:
				return m_sortScoreGold3;
			case Purchases.eProduct.GOLD_PACK_4:
				return m_sortScoreGold4;
			case Purchases.eProduct.GOLD_PACK_5:
				return m_sortScoreGold5;
			case Purchases.eProduct.GOLD_PACK_6:
				return m_sortScoreGold6;
			case Purchases.eProduct.CREDITS_PACK_1:
				return m_sortScoreCredits1;
			case Purchases.eProduct.CREDITS_PACK_2:
				return m_sortScoreCredits2;
			case Purchases.eProduct.CREDITS_PACK_3:
				return m_sortScoreCredits3;
			case Purchases.eProduct.CREDITS_PACK_4:
				return m_sortScoreCredits4;
			case Purchases.eProduct.CREDITS_PACK_5:
				return m_sortScoreCredits5;
			case Purchases.eProduct.CREDITS_PACK_6:
				return m_sortScoreCredits6;
			case Purchases.eProduct.RESEARCH_PACK_1:
				return m_sortScoreResearch1;
			case Purchases.eProduct.RESEARCH_PACK_2:
				return m_sortScoreResearch2;
			case Purchases.eProduct.RESEARCH_PACK_3:
				return m_sortScoreResearch3;
			case Purchases.eProduct.SOLDIER_1:
				return m_sortScoreSoldier1;
			case Purchases.eProduct.SOLDIER_2:
				return m_sortScoreSoldier2;
			case Purchases.eProduct.RAPIER_1:
				return m_sortScoreRapier1;
			case Purchases.eProduct.GRENADES_1:
				return m_sortScoreGrenades1;
			case Purchases.eProduct.XP_BOOST_1:
				return m_sortScoreXpBoost1;
			case Purchases.eProduct.XP_BOOST_2:
				return m_sortScoreXpBoost2;
			case Purchases.eProduct.HEALTH_PACK_1:
				return m_sortScoreHealth1;
			// Unlisted products score 0, the same value the dynamic fields start with, so they
			// cannot be told apart by score alone.
			default:
				return 0;
		}
	}

	/// <summary>
	/// Covers every non-gold product: six credit packs, three research packs, two soldiers, rapier,
	/// grenades, two boosts and health.
	/// </summary>
	public int GetGoldCost(Purchases.eProduct pack)
	{
		switch (pack)
		{
			case Purchases.eProduct.CREDITS_PACK_1:
				return m_creditsPack1GoldCost;

			case Purchases.eProduct.CREDITS_PACK_2:
				return m_creditsPack2GoldCost;

			case Purchases.eProduct.CREDITS_PACK_3:
				return m_creditsPack3GoldCost;

			case Purchases.eProduct.CREDITS_PACK_4:
				return m_creditsPack4GoldCost;

			case Purchases.eProduct.CREDITS_PACK_5:
				return m_creditsPack5GoldCost;

			case Purchases.eProduct.CREDITS_PACK_6:
				return m_creditsPack6GoldCost;

			case Purchases.eProduct.RESEARCH_PACK_1:
				return m_researchPack1GoldCost;

			case Purchases.eProduct.RESEARCH_PACK_2:
				return m_researchPack2GoldCost;

			case Purchases.eProduct.RESEARCH_PACK_3:
				return m_researchPack3GoldCost;

			case Purchases.eProduct.SOLDIER_1:
				return m_soldier1GoldCost;

			case Purchases.eProduct.SOLDIER_2:
				return m_soldier2GoldCost;

			case Purchases.eProduct.RAPIER_1:
				return m_rapierGoldCost;

			case Purchases.eProduct.GRENADES_1:
				return m_grenadesGoldCost;

			case Purchases.eProduct.XP_BOOST_1:
				return m_xpBoost1GoldCost;

			case Purchases.eProduct.XP_BOOST_2:
				return m_xpBoost2GoldCost;

			case Purchases.eProduct.HEALTH_PACK_1:
				return m_healthGoldCost;

			// All six gold packs reach this case, so their gold cost reads as 0.
			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns the field directly. Since neither tweak method touches it, only the inspector or the
	/// default sets it.
	/// </summary>
	public bool AllowPiratePurchases()
	{
		return m_allowPiratePurchases;
	}

	/// <summary>
	/// Writes one CSV section per product group, each with its own header row. It calls
	/// Purchases.Instance() for every price, so that instance must exist before this runs.
	/// </summary>
	public void WriteValues(CSVLogger logger)
	{
		// A blank line separates this block from whatever the logger already holds.
		logger.WriteLine(string.Empty);
		
		// The gold section has only a column header and no title line, unlike the sections that
		// follow.
		logger.WriteLine("Item, Gold In Pack, Cost");
		// The third column is the store price that Purchases reports for the product, not a value
		// held in this class.
		logger.WriteLine("m_goldPack1, " + m_goldPack1 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_1)); // Cost
		logger.WriteLine("m_goldPack2, " + m_goldPack2 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_2));
		logger.WriteLine("m_goldPack3, " + m_goldPack3 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_3));
		logger.WriteLine("m_goldPack4, " + m_goldPack4 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_4));
		logger.WriteLine("m_goldPack5, " + m_goldPack5 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_5));
		logger.WriteLine("m_goldPack6, " + m_goldPack6 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GOLD_PACK_6));


		logger.WriteLine(string.Empty);
		logger.WriteLine("Credit Packs");
		logger.WriteLine("Item, Credits, Cost, Gold");
		
		// Credit rows add a fourth column with the gold price from GetGoldCost. With the defaults,
		// this row reads 500, then the store price, then 1.
		logger.WriteLine("m_creditsPack1, " + m_creditsPack1 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_1) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_1));
		logger.WriteLine("m_creditsPack2, " + m_creditsPack2 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_2) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_2));
		logger.WriteLine("m_creditsPack3, " + m_creditsPack3 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_3) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_3));
		logger.WriteLine("m_creditsPack4, " + m_creditsPack4 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_4) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_4));
		logger.WriteLine("m_creditsPack5, " + m_creditsPack5 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_5) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_5));
		logger.WriteLine("m_creditsPack6, " + m_creditsPack6 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.CREDITS_PACK_6) + "," + GetGoldCost(Purchases.eProduct.CREDITS_PACK_6));


		logger.WriteLine(string.Empty);
		logger.WriteLine("Research Packs");
		logger.WriteLine("Item, RP, Cost, Gold");
		
		// Research rows follow the same four-column layout as the credit rows.
		logger.WriteLine("m_researchPack1, " + m_researchPack1 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.RESEARCH_PACK_1) + "," + GetGoldCost(Purchases.eProduct.RESEARCH_PACK_1));
		logger.WriteLine("m_researchPack2, " + m_researchPack2 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.RESEARCH_PACK_2) + "," + GetGoldCost(Purchases.eProduct.RESEARCH_PACK_2));
		logger.WriteLine("m_researchPack3, " + m_researchPack3 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.RESEARCH_PACK_3) + "," + GetGoldCost(Purchases.eProduct.RESEARCH_PACK_3));


		logger.WriteLine(string.Empty);
		// The Specials header names three columns, so the boost amount and health count are folded
		// into the Item text instead of getting a column of their own.
		logger.WriteLine("Specials");
		logger.WriteLine("Item, Cost, Gold");
		
		// The boost amount is appended to the label with a space, so the first cell reads, for
		// example, "XP Boost 1".
		logger.WriteLine("XP Boost " + m_xpBoost1Amount + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.XP_BOOST_1) + "," + GetGoldCost(Purchases.eProduct.XP_BOOST_1));
		logger.WriteLine("XP Boost " + m_xpBoost2Amount + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.XP_BOOST_2) + "," + GetGoldCost(Purchases.eProduct.XP_BOOST_2));
		logger.WriteLine("Rapier," + Purchases.Instance().GetProductPrice(Purchases.eProduct.RAPIER_1) + "," + GetGoldCost(Purchases.eProduct.RAPIER_1));
		logger.WriteLine("Grenades," + Purchases.Instance().GetProductPrice(Purchases.eProduct.GRENADES_1) + "," + GetGoldCost(Purchases.eProduct.GRENADES_1));
		// The two soldier rows carry fixed labels ("Elite Soldier" and "Chunk") and leave out
		// level, weapons and mission expiry.
		logger.WriteLine("Elite Soldier," + Purchases.Instance().GetProductPrice(Purchases.eProduct.SOLDIER_1) + "," + GetGoldCost(Purchases.eProduct.SOLDIER_1));
		logger.WriteLine("Chunk," + Purchases.Instance().GetProductPrice(Purchases.eProduct.SOLDIER_2) + "," + GetGoldCost(Purchases.eProduct.SOLDIER_2));
		// The health pack count goes into the label the same way as the boost amounts, for example
		// "Health Packs 5".
		logger.WriteLine("Health Packs " + m_numHealthPacks1 + "," + Purchases.Instance().GetProductPrice(Purchases.eProduct.HEALTH_PACK_1) + "," + GetGoldCost(Purchases.eProduct.HEALTH_PACK_1));
	}

	/// <summary>
	/// Gives the instance set by the latest Awake, or null if no instance has woken yet. Callers
	/// such as the getters' users must not run before that.
	/// </summary>
	public static InAppPurchaseParams Instance()
	{
		return g_instance;
	}
}
