// Stand-in for NGUI's UILabel: a widget that shows a line of text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string m_text = "";

	public string text
	{
		get { return m_text; }
		set { m_text = value == null ? "" : value; }
	}
}
