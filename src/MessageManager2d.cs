using UnityEngine;

/// <summary>
/// The HUD's message line: a primary message shows for its time, or until the next one replaces it
/// or Clear.
/// </summary>
public class MessageManager2d : MonoBehaviour
{
	SpriteText m_primaryText = null;
	float m_hideTime = 0f;

	static MessageManager2d g_instance = null;

	void Awake()
	{
		g_instance = this;
		m_primaryText = GetComponentInChildren<SpriteText>();
	}

	public static MessageManager2d Instance()
	{
		return g_instance;
	}

	void Update()
	{
		if (Time.time >= m_hideTime)
		{
			Clear();
		}
	}

	public void AddPrimaryMessage(string message, float time)
	{
		Debug.Log("Message: " + message);
		m_hideTime = Time.time + time;
		m_primaryText.Text = message;
		m_primaryText.UpdateMesh();
	}

	public void Clear()
	{
		m_primaryText.Text = string.Empty;
		m_primaryText.UpdateMesh();
	}
}
