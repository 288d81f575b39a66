using System;

/// <summary>
/// The real clock, counted from 1 January 1970 (UTC), so it runs on while the game is closed.
/// </summary>
public class CurrentTime
{
	static double Since1970()
	{
		return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static double GetCurrentTimeInSeconds()
	{
		return Since1970();
	}

	public static double GetCurrentTimeInMinutes()
	{
		return Since1970() / 60.0;
	}

	public static float GetCurrentTimeInDays()
	{
		return (float)(Since1970() / 86400.0);
	}
}
