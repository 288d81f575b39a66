using UnityEngine;

/// <summary>
/// The player's balances (credits, research points, zomberries, points), boosts, bonus items and
/// plays per mode, saved with the profile. Balances are kept as SecureLong.
/// </summary>
public class PlayerData15 : MonoBehaviour
{
	public enum eBoostType
	{
		XP,
	}

	SecureLong	m_credits = 0;
	SecureLong	m_researchPoints = 0;
	SecureLong	m_zomberries = 0;
	SecureLong	m_points = 0;

	float[]		m_boostAmount = new float[1];
	float[]		m_boostExpiry = new float[1];
	float		m_bonusGrenadeExpiry = 0;
	int			m_numHealthPacks = 0;
	int[]		m_numPlays = new int[System.Enum.GetValues(typeof(eMode)).Length];

	static PlayerData15	g_instance = null;
	public static PlayerData15 Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public int GetNumCredits()
	{
		return (int)(long)m_credits;
	}

	public int GetNumResearchPoints()
	{
		return (int)(long)m_researchPoints;
	}

	public int GetNumZomberries()
	{
		return (int)(long)m_zomberries;
	}

	public void AwardCredits(int credits)
	{
		m_credits += credits;
	}

	/// <summary>
	/// Credits bought from the store, also added to the server's inventory with the product.
	/// </summary>
	public void AwardIAPCredits(int credits, Purchases.eProduct product)
	{
		m_credits += credits;
		PlayerInventory.Instance().ItemPurchased(PlayerInventory.TOKEN_CREDITS, credits, product);
	}

	public void AwardResearchPoints(int researchPoints)
	{
		m_researchPoints += researchPoints;
	}

	public void AwardZomberries(int zomberries, string reason)
	{
		m_zomberries += zomberries;
		Debug.Log("PlayerData15: " + zomberries + " zomberries awarded: " + reason);
	}

	public void AwardPoints(int points)
	{
		m_points += points;
	}

	/// <summary>
	/// The Adjust calls change a balance by an amount: a spend, or a correction to the server's.
	/// </summary>
	public void AdjustCredits(int amount)
	{
		m_credits += amount;
	}

	public void AdjustResearchPoints(int amount)
	{
		m_researchPoints += amount;
	}

	public void AdjustZomberries(int amount)
	{
		m_zomberries += amount;
	}

	/// <summary>
	/// Pays for the research and signals OnResearchPointsSpent with the amount.
	/// </summary>
	public void SpendResearchPoints(Researchable researchable)
	{
		m_researchPoints -= researchable.m_researchPoints;
		SigslotController.SendSignal("OnResearchPointsSpent", researchable.m_researchPoints);
	}

	/// <summary>
	/// A boost of the given amount for the given days; a new one replaces the last.
	/// </summary>
	public void AwardBoost(eBoostType type, float amount, float days)
	{
		m_boostAmount[(int)type] = amount;
		m_boostExpiry[(int)type] = CurrentTime.GetCurrentTimeInDays() + days;
	}

	/// <summary>
	/// The running boost of that type, 0 when none is running.
	/// </summary>
	public float GetBoost(eBoostType type)
	{
		return CurrentTime.GetCurrentTimeInDays() < m_boostExpiry[(int)type] ? m_boostAmount[(int)type] : 0.0f;
	}

	public void AddBonusGrenade(float expiryInDays)
	{
		m_bonusGrenadeExpiry = CurrentTime.GetCurrentTimeInDays() + expiryInDays;
	}

	public void AddHealthPacks(int packs)
	{
		m_numHealthPacks += packs;
	}

	public int GetNumPlays(eMode mode)
	{
		return m_numPlays[(int)mode];
	}

	/// <summary>
	/// Counts a play of the mode, for mission setup to call.
	/// </summary>
	public void AddPlay(eMode mode)
	{
		m_numPlays[(int)mode]++;
	}

	void OnResetProfile()
	{
		m_credits = 0;
		m_researchPoints = 0;
		m_zomberries = 0;
		m_points = 0;
		m_boostAmount = new float[1];
		m_boostExpiry = new float[1];
		m_bonusGrenadeExpiry = 0;
		m_numHealthPacks = 0;
		m_numPlays = new int[m_numPlays.Length];
	}

	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.PushPath("PlayerData15");
		profile.AddValue("m_credits", (long)m_credits, typeof(long));
		profile.AddValue("m_researchPoints", (long)m_researchPoints, typeof(long));
		profile.AddValue("m_zomberries", (long)m_zomberries, typeof(long));
		profile.AddValue("m_points", (long)m_points, typeof(long));
		profile.SerialiseValue("m_boostAmount", ref m_boostAmount);
		profile.SerialiseValue("m_boostExpiry", ref m_boostExpiry);
		profile.SerialiseValue("m_bonusGrenadeExpiry", ref m_bonusGrenadeExpiry);
		profile.SerialiseValue("m_numHealthPacks", ref m_numHealthPacks);
		profile.SerialiseValue("m_numPlays", ref m_numPlays);
		profile.PopPath();
	}

	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.PushPath("PlayerData15");
		m_credits = (long)profile.GetValue("m_credits", typeof(long), (long)m_credits);
		m_researchPoints = (long)profile.GetValue("m_researchPoints", typeof(long), (long)m_researchPoints);
		m_zomberries = (long)profile.GetValue("m_zomberries", typeof(long), (long)m_zomberries);
		m_points = (long)profile.GetValue("m_points", typeof(long), (long)m_points);
		profile.SerialiseValue("m_boostAmount", ref m_boostAmount);
		profile.SerialiseValue("m_boostExpiry", ref m_boostExpiry);
		profile.SerialiseValue("m_bonusGrenadeExpiry", ref m_bonusGrenadeExpiry);
		profile.SerialiseValue("m_numHealthPacks", ref m_numHealthPacks);
		profile.SerialiseValue("m_numPlays", ref m_numPlays);
		profile.PopPath();
	}
}
