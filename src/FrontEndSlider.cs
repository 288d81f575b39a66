using UnityEngine;

/// <summary>
/// A slider (0 - 1) whose bar runs m_length world units along its right, centred on it; a touch
/// within m_touchHeight pixels of the bar sets the value from where it falls along the bar.
/// </summary>
public class FrontEndSlider : MonoBehaviour
{
	public float m_length = 1f;
	public float m_touchHeight = 30f;

	float m_value = 0f;

	public void SetValue(float value)
	{
		m_value = value;
	}

	public float GetValue()
	{
		return m_value;
	}

	public bool SetValueFromTouch(Vector2 screenPosition, Camera camera)
	{
		Vector3 left = camera.WorldToScreenPoint(transform.position - transform.right * (m_length * 0.5f));
		Vector3 right = camera.WorldToScreenPoint(transform.position + transform.right * (m_length * 0.5f));
		if (Mathf.Abs(screenPosition.y - left.y) > m_touchHeight || screenPosition.x < left.x || screenPosition.x > right.x)
		{
			return false;
		}
		m_value = (screenPosition.x - left.x) / (right.x - left.x);
		return true;
	}
}
