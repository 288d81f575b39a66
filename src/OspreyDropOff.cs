using UnityEngine;

/// <summary>
/// The Osprey that brings the squad in: it lands m_landingTime seconds after it appears, and on
/// landing shows the intro message if asked to.
/// </summary>
public class OspreyDropOff : MonoBehaviour
{
	public float m_landingTime = 5f;
	public float m_introMessageTime = 5f;

	string m_introMessage = string.Empty;
	bool m_showIntroMessage = false;
	float m_time = 0f;
	bool m_landed = false;

	void Update()
	{
		if (m_landed)
		{
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= m_landingTime)
		{
			m_landed = true;
			if (m_showIntroMessage)
			{
				MessageManager2d.Instance().AddPrimaryMessage(m_introMessage, m_introMessageTime);
			}
		}
	}

	public void SetIntroMessage(string message, bool show)
	{
		m_introMessage = message;
		m_showIntroMessage = show;
	}

	public bool HasLanded()
	{
		return m_landed;
	}
}
