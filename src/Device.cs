using UnityEngine;

/// <summary>
/// What the phone says about itself.
/// </summary>
public class Device
{
	/// <summary>
	/// Phones with 512 MB of memory or less must free memory harder.
	/// </summary>
	public static bool HasLowMemory()
	{
		return SystemInfo.systemMemorySize <= 512;
	}

	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}
}
