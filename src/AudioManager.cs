using UnityEngine;

/// <summary>
/// The mission's interface sounds, and the mix the game's sound plays under (the pause menu sets
/// mix 0 and restores the one before).
/// </summary>
public class AudioManager : MonoBehaviour
{
	public AudioClip m_confirmSound;
	public AudioClip m_cancelSound;

	AudioSource m_source = null;
	int m_mix = 1;
	int m_previousMix = 1;

	static AudioManager g_instance = null;

	void Awake()
	{
		g_instance = this;
		m_source = gameObject.AddComponent<AudioSource>();
	}

	public static AudioManager Instance()
	{
		return g_instance;
	}

	public void OnConfirmButton()
	{
		m_source.clip = m_confirmSound;
		m_source.Play();
	}

	public void OnCancelButton()
	{
		m_source.clip = m_cancelSound;
		m_source.Play();
	}

	public void SetMix(int mix)
	{
		m_previousMix = m_mix;
		m_mix = mix;
	}

	public void RestoreMix()
	{
		m_mix = m_previousMix;
	}
}
