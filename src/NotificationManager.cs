using UnityEngine;

/// <summary>
/// The phone's notifications for the time acceleration bar: when it is completely full again and
/// when its next segment has refilled, in seconds from now; -1 cancels. They go to the log.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	static NotificationManager	g_instance = null;
	public static NotificationManager Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void SetBarCompletelyFullTime(float seconds)
	{
		Debug.Log("NotificationManager: bar full " + (seconds < 0 ? "cancelled" : "in " + seconds + " seconds"));
	}

	public void SetBarSegmentRefillTime(float seconds)
	{
		Debug.Log("NotificationManager: bar segment refilled " + (seconds < 0 ? "cancelled" : "in " + seconds + " seconds"));
	}
}
