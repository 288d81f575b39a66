using System;

/// <summary>
/// The real clock, counted from 1 January 1970 (UTC), so it runs on while the game is closed.
/// </summary>
public class CurrentTime
{
	public static double GetCurrentTimeInSeconds()
	{
		return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static double GetCurrentTimeInMinutes()
	{
		return GetCurrentTimeInSeconds() / 60.0;
	}

	public static float GetCurrentTimeInDays()
	{
		return (float)(GetCurrentTimeInSeconds() / 86400.0);
	}
}
