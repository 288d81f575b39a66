/*
 * Holds one soldier's state on a GameObject whose name is the soldier's name. Init sets the level
 * and ID; the other fields change through setters and MissionFinished, which records health and
 * uses up a premium mission. Save writes the name, ID and level along with the rest, but Load
 * reads only the fields after them, because SoldierRoster reads those three first to create the
 * soldier and then hands the same path to Load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One soldier of the roster: level, health, weapons, where they are and, for a premium (bought)
/// soldier, the missions left. The roster creates, saves and loads them.
/// </summary>
public class SoldierData : MonoBehaviour
{
	public eSoldierLocation	m_location = eSoldierLocation.AT_BASE;
	public int				m_helicopterID = -1;
	public int				m_xp = 0;
	/// <summary>
	/// The XP needed per level: with the default 100, a soldier with 100 or more XP has an upgrade
	/// available.
	/// </summary>
	public int				m_xpPerLevel = 100;

	int				m_id;
	int				m_level;
	float			m_health = 1.0f;
	int				m_modelID;
	int				m_numGrenades;
	bool			m_isPremium = false;
	/// <summary>
	/// This count matters only after SetPremiumMissions has marked the soldier as premium.
	/// </summary>
	int				m_premiumMissions;
	string			m_primaryWeapon = string.Empty;
	string			m_secondaryWeapon = string.Empty;
	List<string>	m_weapons = new List<string>();

	public void Init(int level, int id)
	{
		m_level = level;
		m_id = id;
	}

	public string GetName()
	{
		return name;
	}

	public int GetID()
	{
		return m_id;
	}

	public int GetLevel()
	{
		return m_level;
	}

	public float GetHealth()
	{
		return m_health;
	}

	public eSoldierLocation GetLocation()
	{
		return m_location;
	}

	public bool IsOnMission()
	{
		return m_location == eSoldierLocation.ON_MISSION;
	}

	public int GetHelicopterID()
	{
		return m_helicopterID;
	}

	public string GetDisplayState()
	{
		return IsOnMission() ? "On Mission" : "At Base";
	}

	/// <summary>
	/// Enough XP banked to train up a level.
	/// </summary>
	public bool HasAvailableUpgrade()
	{
		return m_xp >= m_xpPerLevel;
	}

	/// <summary>
	/// A premium soldier uses up one of their missions.
	/// </summary>
	public void MissionFinished(float health)
	{
		m_health = health;
		if (m_isPremium)
		{
			// The count keeps falling past zero if more missions finish than were granted;
			// IsPremiumFinished treats any count at or below 0 as finished.
			m_premiumMissions--;
		}
	}

	public bool IsPremium()
	{
		return m_isPremium;
	}

	public bool IsPremiumFinished()
	{
		// For example, a soldier given 2 premium missions is finished after two MissionFinished
		// calls; a soldier who is not premium never is.
		return m_isPremium && m_premiumMissions <= 0;
	}

	public void SetPremiumMissions(int numMissions)
	{
		m_isPremium = true;
		m_premiumMissions = numMissions;
	}

	public void AddPremiumMissions(int numMissions)
	{
		// This does not set m_isPremium, so for a soldier who is not premium it only grows a count
		// that IsPremiumFinished ignores.
		m_premiumMissions += numMissions;
	}

	public void BuyWeapon(string weapon)
	{
		// A weapon already owned is not added again, so each weapon appears once.
		if (!m_weapons.Contains(weapon))
		{
			m_weapons.Add(weapon);
		}
	}

	public void SetWeapon(string weapon, bool primary)
	{
		if (primary)
		{
			m_primaryWeapon = weapon;
		}
		else
		{
			m_secondaryWeapon = weapon;
		}
	}

	public string GetPrimaryWeapon()
	{
		return m_primaryWeapon;
	}

	public string GetSecondaryWeapon()
	{
		return m_secondaryWeapon;
	}

	public void SetModelID(int modelID)
	{
		m_modelID = modelID;
	}

	public void SetNumGrenades(int numGrenades)
	{
		m_numGrenades = numGrenades;
	}

	public void Save(SaveProfileUtil profile)
	{
		string soldierName = name;
		// SerialiseValue takes refs and the name property can't be passed by ref, so the name goes
		// through a local; the weapon list is written as a string array.
		string[] weapons = m_weapons.ToArray();
		profile.SerialiseValue("name", ref soldierName);
		profile.SerialiseValue("m_id", ref m_id);
		profile.SerialiseValue("m_level", ref m_level);
		profile.SerialiseValue("m_xp", ref m_xp);
		profile.SerialiseValue("m_health", ref m_health);
		profile.SerialiseValue("m_location", ref m_location);
		profile.SerialiseValue("m_helicopterID", ref m_helicopterID);
		profile.SerialiseValue("m_modelID", ref m_modelID);
		profile.SerialiseValue("m_numGrenades", ref m_numGrenades);
		profile.SerialiseValue("m_isPremium", ref m_isPremium);
		profile.SerialiseValue("m_premiumMissions", ref m_premiumMissions);
		profile.SerialiseValue("m_primaryWeapon", ref m_primaryWeapon);
		profile.SerialiseValue("m_secondaryWeapon", ref m_secondaryWeapon);
		profile.SerialiseValue("m_weapons", ref weapons);
	}

	public void Load(LoadProfileUtil profile)
	{
		string[] weapons = new string[0];
		profile.SerialiseValue("m_xp", ref m_xp);
		profile.SerialiseValue("m_health", ref m_health);
		profile.SerialiseValue("m_location", ref m_location);
		profile.SerialiseValue("m_helicopterID", ref m_helicopterID);
		profile.SerialiseValue("m_modelID", ref m_modelID);
		profile.SerialiseValue("m_numGrenades", ref m_numGrenades);
		profile.SerialiseValue("m_isPremium", ref m_isPremium);
		profile.SerialiseValue("m_premiumMissions", ref m_premiumMissions);
		profile.SerialiseValue("m_primaryWeapon", ref m_primaryWeapon);
		profile.SerialiseValue("m_secondaryWeapon", ref m_secondaryWeapon);
		profile.SerialiseValue("m_weapons", ref weapons);
		// The array read is turned into a new list, which replaces the weapons the soldier had
		// before.
		m_weapons = new List<string>(weapons);
	}
}
