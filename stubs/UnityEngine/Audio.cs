// Stand-in for the Unity engine: AudioClip and AudioSource. A source plays its clip for the clip's
// length (or on and on when looping); nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		float m_startTime = -1f;

		public bool isPlaying
		{
			get { return m_startTime >= 0f && clip != null && (loop || Time.realtimeSinceStartup - m_startTime < clip.length); }
		}

		public void Play() { m_startTime = Time.realtimeSinceStartup; }

		public void Stop() { m_startTime = -1f; }
	}
}
