using UnityEngine;

/// <summary>
/// A HUD button pressed by touch: a touch that begins and ends within m_touchRadius pixels of it
/// (as its camera sees it) clicks it; moving off on the way cancels the press.
/// </summary>
public class HudButton : MonoBehaviour
{
	public float m_touchRadius = 40f;

	Camera m_camera = null;
	bool m_pressed = false;

	public void Setup(Camera camera)
	{
		m_camera = camera;
	}

	bool IsTouched(Vector2 screenPosition)
	{
		Vector2 centre = m_camera.WorldToScreenPoint(transform.position);
		return (screenPosition - centre).magnitude <= m_touchRadius;
	}

	public void BeginTouch(Vector2 screenPosition)
	{
		m_pressed = IsTouched(screenPosition);
	}

	public void UpdateTouch(Vector2 screenPosition)
	{
		m_pressed = m_pressed && IsTouched(screenPosition);
	}

	/// <summary>
	/// True when the touch clicked the button.
	/// </summary>
	public bool EndTouch(Vector2 screenPosition)
	{
		bool clicked = m_pressed && IsTouched(screenPosition);
		m_pressed = false;
		return clicked;
	}
}
