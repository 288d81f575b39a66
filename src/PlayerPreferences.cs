/*
 * A singleton component holding camera zoom, music volume and sfx volume, reachable through
 * Instance() once Awake runs. A profile reset restores the same values as the field initialisers.
 * Save and load pass each field through SerialiseValue under matching keys, in the same order.
 */
using UnityEngine;

class PlayerPreferences : MonoBehaviour 
{
	public float					m_playerCameraZoomScale = 0.7f;
	public float					m_musicVolume = 1.0f;
	public float					m_sfxVolume = 1.0f;

	static PlayerPreferences		g_instance = null;
	static public PlayerPreferences Instance() 
	{
		return g_instance;
	}
	
	// ------------------------------------------------------------------
	// virtuals
	void Awake()
	{
		g_instance = this;
	}
	
	// ------------------------------------------------------------------
	void OnResetProfile()
	{
        // Keep these in step with the field initialisers so that a reset matches a fresh object.
        m_playerCameraZoomScale = 0.7f;
        m_musicVolume = 1.0f;
        m_sfxVolume = 1.0f;
	}
	
	// ------------------------------------------------------------------
	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.SerialiseValue("m_musicVolume", ref m_musicVolume);
		profile.SerialiseValue("m_sfxVolume", ref m_sfxVolume);
        profile.SerialiseValue("m_playerCameraZoomScale", ref m_playerCameraZoomScale);
	}
	
	// ------------------------------------------------------------------
	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.SerialiseValue("m_musicVolume", ref m_musicVolume);
		profile.SerialiseValue("m_sfxVolume", ref m_sfxVolume);
        profile.SerialiseValue("m_playerCameraZoomScale", ref m_playerCameraZoomScale);
	}
}
