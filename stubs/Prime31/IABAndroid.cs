// Stand-in for Prime31's IABAndroid (Google Play in-app billing calls into Java). The answers come
// back later through IABAndroidManager's events. No purchase is ever paid for unless a test asks.
using System.Collections;
using UnityEngine;

public class IABAndroid
{
	static bool g_initialised = false;
	static bool g_logging = false;
	static string g_testSignedData = null;
	static string g_testSignature = null;

	public static void init(string publicKey)
	{
		g_initialised = true;
		g_testSignedData = null;
		g_testSignature = null;
		Log("init");
		IABAndroidManager.Queue(() => IABAndroidManager.FireBillingSupported(true));
	}

	public static void enableLogging(bool shouldEnable)
	{
		g_logging = shouldEnable;
	}

	public static void purchaseProduct(string productId)
	{
		purchaseProduct(productId, string.Empty);
	}

	/// <summary>The player backs out of the store page (cancelled); an unknown item or no billing fails.</summary>
	public static void purchaseProduct(string productId, string developerPayload)
	{
		Log("purchaseProduct " + productId);
		if (!g_initialised || productId == "android.test.item_unavailable")
		{
			IABAndroidManager.Queue(() => IABAndroidManager.FirePurchaseFailed(productId, developerPayload));
		}
		else if (g_testSignedData != null)
		{
			Hashtable payload = new Hashtable();
			payload["signedData"] = g_testSignedData;
			payload["signature"] = g_testSignature;
			g_testSignedData = null;
			g_testSignature = null;
			IABAndroidManager.Queue(() => IABAndroidManager.FirePurchaseSignatureVerified(payload));
			IABAndroidManager.Queue(() => IABAndroidManager.FirePurchaseSucceeded(productId, developerPayload));
		}
		else if (productId == "android.test.refunded")
		{
			IABAndroidManager.Queue(() => IABAndroidManager.FirePurchaseRefunded(productId, developerPayload));
		}
		else
		{
			IABAndroidManager.Queue(() => IABAndroidManager.FirePurchaseCancelled(productId, developerPayload));
		}
	}

	/// <summary>Nothing has been bought through this stand-in, so there is nothing to restore.</summary>
	public static void restoreTransactions()
	{
		if (g_initialised)
		{
			IABAndroidManager.Queue(() => IABAndroidManager.FireTransactionsRestored());
		}
		else
		{
			IABAndroidManager.Queue(() => IABAndroidManager.FireTransactionRestoreFailed("billing service not started"));
		}
	}

	public static void stopBillingService()
	{
		g_initialised = false;
		Log("stopBillingService");
	}

	/// <summary>
	/// Only tests call this: the next purchaseProduct is paid for, with this signed data and
	/// signature handed to purchaseSignatureVerifiedEvent, then purchaseSucceededEvent. init clears it.
	/// </summary>
	public static void TestSucceedNextPurchase(string signedData, string signature)
	{
		g_testSignedData = signedData;
		g_testSignature = signature;
	}

	static void Log(string message)
	{
		if (g_logging)
		{
			Debug.Log("IABAndroid: " + message);
		}
	}
}
