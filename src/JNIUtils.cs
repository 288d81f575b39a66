using UnityEngine;

/// <summary>
/// Calls into the phone's Java side are only made on Android.
/// </summary>
public class JNIUtils
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
}
