using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the front end's sounds by name, each clip on a source of its own so it can be stopped.
/// </summary>
public class GeneralAudioManager : MonoBehaviour
{
	public AudioClip[]	m_clips = new AudioClip[0];

	Dictionary<string, AudioSource>	m_sources = new Dictionary<string, AudioSource>();

	static GeneralAudioManager	g_instance = null;
	public static GeneralAudioManager Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
		foreach (AudioClip clip in m_clips)
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			m_sources[clip.name] = source;
		}
	}

	public void PlayClip(string clipName, float volume, bool loop)
	{
		AudioSource source = m_sources[clipName];
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}

	public void StopClip(string clipName)
	{
		m_sources[clipName].Stop();
	}
}
