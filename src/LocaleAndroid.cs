using UnityEngine;

/// <summary>
/// Names the locality (town or city) at a position, asking the phone's geocoder through the game's
/// Java plugin.
/// </summary>
public class LocaleAndroid
{
	public static string GetLocality(float latitude, float longitude)
	{
		using (AndroidJavaClass locale = new AndroidJavaClass("LocaleAndroid"))
		{
			return locale.CallStatic<string>("getLocality", latitude, longitude);
		}
	}
}
