using UnityEngine;
using System.Collections;

/// <summary>
/// Finds the phone's position through its location service. RefreshLocation starts a new search;
/// the status stays INITIALISING until the service answers with a fix or fails.
/// </summary>
public class LocationController : MonoBehaviour
{
	public enum eStatus
	{
		INITIALISING,
		SUCCESSFULL,
		FAILED
	}

	private static LocationController g_instance = null;

	private eStatus m_status = eStatus.FAILED;
	private float m_latitude = 0.0f;
	private float m_longitude = 0.0f;

	public static LocationController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void RefreshLocation()
	{
		StopAllCoroutines();
		StartCoroutine(UpdateLocation());
	}

	private IEnumerator UpdateLocation()
	{
		m_status = eStatus.INITIALISING;
		Input.location.Start();
		while (Input.location.status == LocationServiceStatus.Initializing)
		{
			yield return 0;
		}

		if (Input.location.status == LocationServiceStatus.Running)
		{
			m_latitude = Input.location.lastData.latitude;
			m_longitude = Input.location.lastData.longitude;
			m_status = eStatus.SUCCESSFULL;
		}
		else
		{
			m_status = eStatus.FAILED;
		}
		Debug.Log("LocationController: " + m_status);
		Input.location.Stop();
	}

	public eStatus GetStatus()
	{
		return m_status;
	}

	public float GetLatitude()
	{
		return m_latitude;
	}

	public float GetLongitude()
	{
		return m_longitude;
	}
}
