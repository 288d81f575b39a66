using UnityEngine;

/// <summary>
/// The globe camera (this object): it looks at the globe's centre from a longitude and latitude, and
/// from near or far by the zoom scale (0 far, 1 near). It moves to a target, spins on its own, or is
/// left to the player.
/// </summary>
public class GlobeController : MonoBehaviour
{
	enum eState
	{
		PLAYER_CONTROLLED,
		AUTO_SPIN,
		TARGET
	}

	static GlobeController	g_instance = null;

	public float		m_farDistance = 9000.0f;
	public float		m_nearDistance = 3000.0f;
	public float		m_autoSpinSpeed = 10.0f;		// Degrees per second
	public float		m_autoSpinToLocationSpeed = 0.05f;
	public GameObject	m_grid;

	eState	m_state = eState.PLAYER_CONTROLLED;
	float	m_long;
	float	m_lat;
	float	m_zoomScale;
	float	m_targetLong;
	float	m_targetLat;
	float	m_targetZoomScale;
	float	m_speed = 0.1f;		// Share of the way to the target covered each 30th of a second
	float	m_spinSpeed;		// Degrees per second while the player has it

	public static GlobeController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	void Update()
	{
		float t = Mathf.Min(1.0f, m_speed * Time.deltaTime * 30.0f);
		if (m_state == eState.AUTO_SPIN)
		{
			m_long += m_autoSpinSpeed * Time.deltaTime;
		}
		else if (m_state == eState.TARGET)
		{
			m_long += Mathf.DeltaAngle(m_long, m_targetLong) * t;
			m_lat += (m_targetLat - m_lat) * t;
		}
		else
		{
			m_long += m_spinSpeed * Time.deltaTime;
		}
		m_long = Mathf.DeltaAngle(0.0f, m_long);
		m_zoomScale += (m_targetZoomScale - m_zoomScale) * t;

		transform.rotation = Quaternion.Euler(m_lat, m_long + 180.0f, 0.0f);
		transform.position = -transform.forward * Mathf.Lerp(m_farDistance, m_nearDistance, m_zoomScale);
	}

	public void SetTarget(Vector3 coords, float zoomScale)
	{
		SetTarget(coords, zoomScale, 0.1f);
	}

	public void SetTarget(Vector3 coords, float zoomScale, float speed)
	{
		float lng;
		float lat;
		Globe.Instance().GetLongLat(coords, out lng, out lat);
		SetTarget(lng, lat, zoomScale);
		m_speed = speed;
	}

	public void SetTarget(float lng, float lat, float zoomScale)
	{
		m_state = eState.TARGET;
		m_targetLong = lng;
		m_targetLat = lat;
		m_targetZoomScale = zoomScale;
		m_speed = 0.1f;
	}

	public void SetTargetZoomScale(float zoomScale)
	{
		m_targetZoomScale = zoomScale;
	}

	public void AutoSpin()
	{
		m_state = eState.AUTO_SPIN;
	}

	public void AutoSpinToLocation(Vector3 coords, float zoomScale)
	{
		SetTarget(coords, zoomScale, m_autoSpinToLocationSpeed);
	}

	public void SetPlayerControlled()
	{
		PlayerSpin(0.0f);
	}

	public void PlayerSpin(float degreesPerSecond)
	{
		m_state = eState.PLAYER_CONTROLLED;
		m_spinSpeed = degreesPerSecond;
	}

	public float GetLong()
	{
		return m_long;
	}

	public float GetLat()
	{
		return m_lat;
	}

	public float GetZoomScale()
	{
		return m_zoomScale;
	}

	public void ShowGrid()
	{
		m_grid.SetActiveRecursively(true);
	}

	public void HideGrid()
	{
		m_grid.SetActiveRecursively(false);
	}
}
