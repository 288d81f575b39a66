using UnityEngine;

/// <summary>
/// Reveals a label's text a few characters per second. Once all of it shows, the ticker disables
/// itself after m_disableAfterSeconds.
/// </summary>
public class UILabelTicker : MonoBehaviour
{
	public float m_charsPerSecond = 30.0f;
	public float m_disableAfterSeconds = float.MaxValue;

	UILabel m_label;
	string m_text = string.Empty;
	float m_charsShown;
	float m_speed = 1.0f;
	float m_timeAllShown;

	void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	public void Setup(UILabel label)
	{
		m_label = label;
	}

	/// <summary>
	/// Starts revealing the text from its first character, at normal speed.
	/// </summary>
	public void SetText(string text)
	{
		m_text = text;
		m_charsShown = 0.0f;
		m_speed = 1.0f;
		m_timeAllShown = 0.0f;
		m_label.text = string.Empty;
	}

	/// <summary>
	/// Adds a line after the text; it is revealed once the text before it shows.
	/// </summary>
	public void AddText(string text)
	{
		m_text = m_text.Length > 0 ? m_text + "\n" + text : text;
		m_timeAllShown = 0.0f;
	}

	/// <summary>
	/// Reveals the rest of the text that many times faster.
	/// </summary>
	public void FastForward(float speed)
	{
		m_speed = speed;
	}

	public bool AllTextDisplayed()
	{
		return m_charsShown >= m_text.Length;
	}

	void Update()
	{
		if (AllTextDisplayed())
		{
			m_timeAllShown += Time.deltaTime;
			if (m_timeAllShown >= m_disableAfterSeconds)
			{
				enabled = false;
			}
			return;
		}

		m_charsShown = Mathf.Min(m_charsShown + m_charsPerSecond * m_speed * Time.deltaTime, m_text.Length);
		m_label.text = m_text.Substring(0, Mathf.FloorToInt(m_charsShown));
	}
}
