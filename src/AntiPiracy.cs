using UnityEngine;

/// <summary>
/// A copy whose package was changed after it was built is a pirate copy.
/// </summary>
public class AntiPiracy
{
	public static bool IsPirateCopy()
	{
		return !Application.genuine;
	}
}
