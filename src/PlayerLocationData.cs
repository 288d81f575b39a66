/*
 * Holds the player's campaign and leaderboard locations, each a longitude, latitude and name, in a
 * singleton component, and carries them through profile reset, save and load. The leaderboard
 * location has a validity flag: SetLeaderboardLocation raises it, and
 * SetLeaderboardLocationInvalid clears it and zeroes the location. The campaign location has no
 * such flag, and a reset returns every field to its default.
 */
using UnityEngine;

public class PlayerLocationData : MonoBehaviour
{
	// Static singleton property
	private static PlayerLocationData	g_instance	= null;

	private float		m_campaignLong		= 0.0f;
	private float		m_campaignLat		= 0.0f;
	private string		m_campaignLocationName = string.Empty;
	
	/// <summary>
	/// Set only by SetLeaderboardLocation; clearing it through SetLeaderboardLocationInvalid or a
	/// reset also zeroes the other leaderboard fields.
	/// </summary>
	private bool		m_isValidLeaderboardLocation	= false;
	private float		m_leaderboardLong				= 0.0f;
	private float		m_leaderboardLat				= 0.0f;
	private string		m_leaderboardLocationName = string.Empty;
	
	// static funcs
	public static PlayerLocationData Instance()
	{
		// Null until Awake has run.
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	// Save/Load Funcs
	private void OnResetProfile()
	{
		m_campaignLong = 0.0f;
		m_campaignLat = 0.0f;
		m_campaignLocationName = string.Empty;
		
		m_isValidLeaderboardLocation = false;
		m_leaderboardLong = 0.0f;
		m_leaderboardLat = 0.0f;
		m_leaderboardLocationName = string.Empty;
	}
	
	/// <summary>
	/// Each field is written under a key equal to its own name, with no path pushed, so the keys
	/// land in whatever path the caller has open; OnLoadProfile must use the same keys.
	/// </summary>
	private void OnSaveProfile( SaveProfileUtil profile )
	{
		profile.SerialiseValue( "m_campaignLong", ref m_campaignLong );
		profile.SerialiseValue( "m_campaignLat", ref m_campaignLat );
		profile.SerialiseValue( "m_campaignLocationName", ref m_campaignLocationName );
		
		profile.SerialiseValue( "m_isValidLeaderboardLocation", ref m_isValidLeaderboardLocation );
		profile.SerialiseValue( "m_leaderboardLong", ref m_leaderboardLong );
		profile.SerialiseValue( "m_leaderboardLat", ref m_leaderboardLat );
		profile.SerialiseValue( "m_leaderboardLocationName", ref m_leaderboardLocationName );
	}
	
	private void OnLoadProfile( LoadProfileUtil profile )
	{
		// Reads the keys written by OnSaveProfile straight into the fields; whether a missing key
		// leaves the current value depends on LoadProfileUtil.
		profile.SerialiseValue( "m_campaignLong", ref m_campaignLong );
		profile.SerialiseValue( "m_campaignLat", ref m_campaignLat );
		profile.SerialiseValue( "m_campaignLocationName", ref m_campaignLocationName );
		
		profile.SerialiseValue( "m_isValidLeaderboardLocation", ref m_isValidLeaderboardLocation );
		profile.SerialiseValue( "m_leaderboardLong", ref m_leaderboardLong );
		profile.SerialiseValue( "m_leaderboardLat", ref m_leaderboardLat );
		profile.SerialiseValue( "m_leaderboardLocationName", ref m_leaderboardLocationName );
	}
	
	//Funcs
	public void SetLeaderboardLocation( float longC, float latC, string locationName )
	{
		// Takes longitude before latitude, the same order SetCampaignLocation uses.
		m_isValidLeaderboardLocation = true;
		m_leaderboardLong = longC;
		m_leaderboardLat = latC;
		m_leaderboardLocationName = locationName;		
	}
	
	public void SetLeaderboardLocationInvalid()
	{
		m_isValidLeaderboardLocation = false;
		m_leaderboardLong = 0.0f;
		m_leaderboardLat = 0.0f;
		m_leaderboardLocationName = string.Empty;
	}
	
	public bool IsLeaderboardValid()
	{
		return m_isValidLeaderboardLocation;
	}
	
	public string GetLeaderboardLocationName()
	{
		return m_leaderboardLocationName;
	}
	
	public float GetLeaderboardLat()
	{
		return m_leaderboardLat;
	}
	
	public float GetLeaderboardLong()
	{
		return m_leaderboardLong;
	}
	
	public void SetCampaignLocation( float longC, float latC, string locationName )
	{
		// Overwrites all three campaign values; with no validity flag, zeros and an empty name are
		// the only sign that nothing has been set.
		m_campaignLong = longC;
		m_campaignLat = latC;
		m_campaignLocationName = locationName;		
	}
	
	public string GetCampaignLocationName()
	{
		return m_campaignLocationName;
	}
	
	public float GetCampaignLat()
	{
		return m_campaignLat;
	}
	
	public float GetCampaignLong()
	{
		return m_campaignLong;
	}
}
