using UnityEngine;

/// <summary>
/// Elite soldier data.
/// </summary>
class IAPEliteSoldierData : MonoBehaviour
{
	// Data
	public string m_soldierName = "Bob";
	/// <summary>
	/// The model ID is applied only when a new soldier is created.
	/// </summary>
	public int m_modelID = 5;
	
	public Purchases.eProduct m_productID = Purchases.eProduct.NUM_PRODUCTS;
	 
	string m_primaryWeapon = "M60";
	string m_secondaryWeapon = "SteyrAug";
	
	int m_numMissions = 0;
	int m_soldierLevel = 0;
	
	
	private void Awake ()
	{
		// On a bad ID it returns early, so missions, level and the default weapons stay as they
		// were.
		if (Purchases.IsSoldier(m_productID) == false)
		{ 
			Debug.LogError("IAPEliteSoldierData: Product ID is not a soldier on: " + name);
			return;
		}
		
		// Needs InAppPurchaseParams to exist before this Awake; no null check is made.
		m_numMissions = InAppPurchaseParams.Instance().GetExpiryInMissions(m_productID);
		m_soldierLevel = InAppPurchaseParams.Instance().GetSoldierLevel(m_productID);
		m_primaryWeapon = InAppPurchaseParams.Instance().GetSoldierPrimaryWeapon(m_productID);
		m_secondaryWeapon = InAppPurchaseParams.Instance().GetSoldierSecondaryWeapon(m_productID);
	}
	
	
	/// <summary>
	/// Gets the number of premium missions this soldier has.
	/// </summary>
	public int GetNumMissions()
	{
		return m_numMissions;
	}
	
	/// <summary>
	/// Gets the level of the soldier.
	/// </summary>
	public int GetSoldierLevel()
	{
		return m_soldierLevel;
	}
	
	/// <summary>
	/// Gets the gold cost (if the soldier exists already).
	/// </summary>
	public int GetGoldCost()
	{	
		return InAppPurchaseParams.Instance().GetGoldCost(m_productID);
	}
	
	
	/// <summary>
	/// Create the soldier.
	/// </summary>
	/// <returns>
	/// New soldier or extended soldier.
	/// </returns>
	public SoldierData Create()
	{	
		// The soldier is matched by name, so buying again with the same name extends that soldier.
		SoldierData soldier = SoldierRoster.Instance().FindSoldierByName(m_soldierName);
		
		if (soldier == null)
		{
			// The level and weapons apply only to a newly created soldier.
			soldier = SoldierRoster.Instance().CreateNewSoldier(m_soldierName, m_soldierLevel, -1);
			soldier.SetPremiumMissions(m_numMissions);
			soldier.BuyWeapon(m_primaryWeapon);
			soldier.BuyWeapon(m_secondaryWeapon);
			soldier.SetWeapon(m_primaryWeapon, true);
			soldier.SetWeapon(m_secondaryWeapon, false);
			soldier.SetModelID(m_modelID);
		}
		else
		{
			// An existing soldier only gets more premium missions; level, weapons and model stay
			// the same.
			soldier.AddPremiumMissions(m_numMissions);
		}
		
		// Play sound
		MusicManager.Instance().OnIAP();
		
		return soldier;
	}
}
