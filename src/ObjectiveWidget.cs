using UnityEngine;

/// <summary>
/// The HUD's objective: an icon for the game mode (m_icons, one per eMode in its order) and the
/// progress text.
/// </summary>
public class ObjectiveWidget : MonoBehaviour
{
	public GameObject[] m_icons = new GameObject[0];

	SpriteText m_primaryText = null;

	static ObjectiveWidget g_instance = null;

	void Awake()
	{
		g_instance = this;
		m_primaryText = GetComponentInChildren<SpriteText>();
	}

	public static ObjectiveWidget Instance()
	{
		return g_instance;
	}

	public void SetIcon(eMode mode)
	{
		for (int i = 0; i < m_icons.Length; i++)
		{
			m_icons[i].SetActiveRecursively(i == (int)mode);
		}
	}

	public void SetPrimaryText(string text)
	{
		m_primaryText.Text = text;
		m_primaryText.UpdateMesh();
	}
}
