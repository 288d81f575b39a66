using UnityEngine;

/// <summary>
/// Plays the music that fits what the player is doing, and the sting for a purchase over it.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public AudioClip m_frontEndMusic;
	public AudioClip m_resourceManagingMusic;
	public AudioClip m_outbreakMusic;
	public AudioClip m_iapSting;

	AudioSource m_music;
	AudioSource m_sting;

	static MusicManager g_instance = null;

	void Awake()
	{
		g_instance = this;
		m_music = gameObject.AddComponent<AudioSource>();
		m_music.loop = true;
		m_sting = gameObject.AddComponent<AudioSource>();
	}

	public static MusicManager Instance()
	{
		return g_instance;
	}

	public void OnEnteredFrontEnd()
	{
		PlayMusic(m_frontEndMusic);
	}

	public void OnResourceManaging()
	{
		PlayMusic(m_resourceManagingMusic);
	}

	public void OnViewingOutbreak()
	{
		PlayMusic(m_outbreakMusic);
	}

	/// <summary>
	/// The mission starts again, and so does its music.
	/// </summary>
	public void OnRestartMission()
	{
		m_music.Play();
	}

	public void OnIAP()
	{
		m_sting.clip = m_iapSting;
		m_sting.Play();
	}

	/// <summary>
	/// A track already playing carries on.
	/// </summary>
	void PlayMusic(AudioClip clip)
	{
		if (m_music.clip != clip || !m_music.isPlaying)
		{
			m_music.clip = clip;
			m_music.Play();
		}
	}
}
