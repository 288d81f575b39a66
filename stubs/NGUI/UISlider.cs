// Stand-in for NGUI's UISlider: a bar filled to a value between 0 and 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float m_value = 1.0f;

	public float sliderValue
	{
		get { return m_value; }
		set { m_value = System.Math.Clamp(value, 0.0f, 1.0f); }
	}
}
