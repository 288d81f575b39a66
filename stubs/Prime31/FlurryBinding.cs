// Stand-in for Prime31's FlurryBinding (Flurry analytics): each event goes to the log.
using UnityEngine;

public class FlurryBinding
{
	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry event: " + eventName + (isTimed ? " (timed)" : ""));
	}
}
