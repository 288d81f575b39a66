// Stand-in for Prime31's FlurryBinding (Flurry analytics): each event goes to the log.
using System.Collections.Generic;
using UnityEngine;

public class FlurryBinding
{
	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry event: " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string text = "";
		if (parameters != null)
			foreach (KeyValuePair<string, string> p in parameters)
				text += " " + p.Key + "=" + p.Value;
		Debug.Log("Flurry event: " + eventName + text);
	}
}
