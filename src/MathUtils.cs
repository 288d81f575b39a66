using UnityEngine;

public class MathUtils
{
	public static float HoursToSeconds(float hours)
	{
		return hours * 3600.0f;
	}

	public static float MinutesToSeconds(float minutes)
	{
		return minutes * 60.0f;
	}

	public static float SecondsToHours(float seconds)
	{
		return seconds / 3600.0f;
	}

	public static float SecondsToMinutes(float seconds)
	{
		return seconds / 60.0f;
	}

	/// <summary>
	/// True when a and b differ by no more than tolerance.
	/// </summary>
	public static bool SloppyCompare(float a, float b, float tolerance)
	{
		return Mathf.Abs(a - b) <= tolerance;
	}

	/// <summary>
	/// Brings value into min..max (both included) by wrapping round, e.g. max + 1 gives min.
	/// </summary>
	public static int Wrap(int value, int min, int max)
	{
		int range = max - min + 1;
		return ((value - min) % range + range) % range + min;
	}
}
