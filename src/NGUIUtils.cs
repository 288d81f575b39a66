using UnityEngine;

/// <summary>
/// Text formatting and button helpers for the NGUI screens.
/// </summary>
public class NGUIUtils
{
	/// <summary>
	/// Seconds as "hh:mm:ss", or zeroText when no time is left.
	/// </summary>
	public static string GetNiceTime(float seconds, string zeroText)
	{
		if (seconds <= 0.0f)
		{
			return zeroText;
		}
		int total = Mathf.CeilToInt(seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, (total / 60) % 60, total % 60);
	}

	/// <summary>
	/// Seconds as "hh:mm", or zeroText when no time is left.
	/// </summary>
	public static string GetNiceTimeHoursMinutes(float seconds, string zeroText)
	{
		if (seconds <= 0.0f)
		{
			return zeroText;
		}
		int minutes = Mathf.CeilToInt(seconds / 60.0f);
		return string.Format("{0:00}:{1:00}", minutes / 60, minutes % 60);
	}

	/// <summary>
	/// Credits with thousands separated by commas, e.g. "12,500".
	/// </summary>
	public static string GetNiceCredits(int credits)
	{
		return credits.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Lets the button take touches and send its messages, or stops it.
	/// </summary>
	public static void ActivateButton(Transform button, bool active)
	{
		foreach (Collider collider in button.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = active;
		}
		foreach (UIButtonMessage message in button.GetComponentsInChildren<UIButtonMessage>(true))
		{
			message.enabled = active;
		}
	}
}
