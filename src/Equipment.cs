/*
 * A Unity component describing one buyable, researchable item: its type, display name, costs,
 * instance limit and research cost, plus a per-profile level and expiry. On Start it registers
 * with EquipmentDatabase when that singleton exists, then clears its profile state. A Researchable
 * links itself through OnRegisterResearchable, and that link's state decides IsResearchable and
 * IsUnlocked. Finishing research makes the item owned, sends a signal and logs an analytics event.
 */
using UnityEngine;

public class Equipment : MonoBehaviour 
{
	public enum eType
	{
		PRIMARY,
		SECONDARY,
		SPECIAL,
		HELICOPTER,
		PERSONNEL,
		TOWER,
		
		OTHER,
	}
	
	public eType		m_type;
	public string 		m_niceName = "Balls";
	
	public int  		m_cost;
	public int          m_sellingPrice = 10;
	/// <summary>
	/// Any negative value means no limit, and GetMaxAllowedInstances turns it into int.MaxValue.
	/// </summary>
	public int          m_maxInstances = -1;
	public bool         m_unlockFromStart = false;
	
	public int  		m_researchPointCost;
	
	// Private
	int					m_level;
	Researchable 		m_researchable;
	/// <summary>
	/// Expiry in days on the CurrentTime clock; zero or less means the item never expires.
	/// </summary>
	float               m_expiryDate;

	void Start()
	{	
		if(EquipmentDatabase.Instance() != null)
		{
			EquipmentDatabase.Instance().Add(this);
		}
		
		OnResetProfile();
	}
	
	public void OnResetProfile()
	{
		m_level = 0;
        m_expiryDate = 0;
	}
	
	void OnSaveProfile(SaveProfileUtil profile)
	{        
		// Save and load make the same SerialiseValue calls under a path named after the
		// GameObject, so both sides must keep the same path, keys and order.
		profile.PushPath(name);
		profile.SerialiseValue("m_level", ref m_level);
        profile.SerialiseValue("m_expiryDate", ref m_expiryDate);
		profile.PopPath();
    }
	
	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.PushPath(name);
		profile.SerialiseValue("m_level", ref m_level);
        profile.SerialiseValue("m_expiryDate", ref m_expiryDate);
		profile.PopPath();
    }

	void OnSaveTweaks(SaveProfileUtil profile)
	{
		profile.PushPath(name);
		profile.SerialiseValue("m_cost", ref m_cost);
		profile.SerialiseValue("m_sellingPrice", ref m_sellingPrice);
		profile.PopPath();
	}
	
	void OnLoadTweaks(LoadProfileUtil profile)
	{
		profile.PushPath(name);
		profile.SerialiseValue("m_cost", ref m_cost);
		profile.SerialiseValue("m_sellingPrice", ref m_sellingPrice);
		profile.PopPath();
	}
	
	public bool IsResearchable()
	{
		return m_researchable != null && m_researchable.GetState() == Researchable.eState.RESEARCHABLE;
	}
	
	public bool IsUnlocked()
	{
		// With no linked Researchable the item counts as unlocked, while IsResearchable then
		// returns false.
		return m_researchable == null || m_researchable.GetState() == Researchable.eState.UNLOCKED;
	}
	
	public Researchable GetResearchable()
	{
		return m_researchable;
	}
	
	public int GetLevel()
	{
		return m_level;
	}
	
	public int GetSellingPrice()
	{
		return m_sellingPrice;
	}
	
	public void OnStatUpgraded()
	{
		// The level is raised before listeners are signalled, so handlers see the new level.
		m_level++;
		
		SigslotController.SendSignal("OnEquipmentUpgraded", this);
    }
    
	void OnResearchFinished()
	{
		EquipmentDatabase.Instance().MakeOwned(this);
		
		SigslotController.SendSignal("OnEquipmentResearched", this);

		{
			System.Collections.Generic.Dictionary<string, string> paramsDict = AnalyticsTracker.Instance().GetParamsDictionary();
			
			paramsDict.Add("CurrentStage", GameStateDataController.Instance().GetCurrentStageIndex().ToString());
			paramsDict.Add("TimeInMinutes", "" + TimeData.Instance().GetTotalMinutesPlayed());
			paramsDict.Add("StageTimeInHours", "" + MathUtils.SecondsToHours(TimeData.Instance().GetTotalStageTimePlayed()));
			paramsDict.Add("Equipment", name);
			paramsDict.Add("Level", m_level.ToString());
			
			AnalyticsTracker.Instance().LogEvent("EquipmentUnlocked", paramsDict);
		}
	}
	
	void OnRegisterResearchable(Researchable researchable)
	{
		m_researchable = researchable;
	}

    public void SetExpiration(float daysToLive)
    {
        // For example, at day 100.5 with daysToLive 3 the item expires after day 103.5.
        m_expiryDate = CurrentTime.GetCurrentTimeInDays() + daysToLive;
    }

    public bool HasExpired()
    {
        if(m_expiryDate > 0)
        {
            return CurrentTime.GetCurrentTimeInDays() > m_expiryDate;
        }
        else
        {
            return false;
        }
    }

    public int GetMaxAllowedInstances()
    {
        return m_maxInstances >= 0 ? m_maxInstances : int.MaxValue;
    }
}
