/*
 * Sends game events with string parameters to the analytics library through
 * FlurryBinding.logEvent, using a singleton that Awake sets. The three purchase methods share
 * LogPurchase, which fills a fresh dictionary with Product, Gold and Credits and logs it under the
 * event's name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Logs the game's events, with their parameters, to the analytics service.
/// </summary>
public class AnalyticsTracker : MonoBehaviour
{
	static AnalyticsTracker	g_instance = null;
	public static AnalyticsTracker Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public Dictionary<string, string> GetParamsDictionary()
	{
		// Each call returns a new, empty dictionary, so keys added for one event never carry into
		// the next.
		return new Dictionary<string, string>();
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryBinding.logEvent(eventName, parameters);
	}

	/// <summary>
	/// gold and credits default to 0, so passing only CREDITS_PACK_2 logs Product=CREDITS_PACK_2,
	/// Gold=0, Credits=0.
	/// </summary>
	public void LogPurchaseStarted(System.Enum product, int gold = 0, int credits = 0)
	{
		LogPurchase("PurchaseStarted", product, gold, credits);
	}

	public void LogPurchaseConfirmed(System.Enum product, int gold = 0, int credits = 0)
	{
		LogPurchase("PurchaseConfirmed", product, gold, credits);
	}

	public void LogPurchaseCancelled(System.Enum product, int gold = 0, int credits = 0)
	{
		LogPurchase("PurchaseCancelled", product, gold, credits);
	}

	void LogPurchase(string eventName, System.Enum product, int gold, int credits)
	{
		Dictionary<string, string> parameters = GetParamsDictionary();
		parameters.Add("Product", product.ToString());
		parameters.Add("Gold", gold.ToString());
		parameters.Add("Credits", credits.ToString());
		LogEvent(eventName, parameters);
	}
}
