// Stand-in for Prime31's IABAndroidManager: the billing events, which arrive from Java on a later
// frame. Calls queue them here and a hidden GameObject's Update fires them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	static IABAndroidManager g_instance = null;
	static List<KeyValuePair<int, Action>> g_pending = new List<KeyValuePair<int, Action>>();

	/// <summary>Queues an event to fire on a frame after this one.</summary>
	internal static void Queue(Action fire)
	{
		if (g_instance == null)
		{
			// The receiver is gone (the scene was torn down): the answers still on their way are dropped.
			g_pending.Clear();
			g_instance = new GameObject("IABAndroidManager").AddComponent<IABAndroidManager>();
		}
		g_pending.Add(new KeyValuePair<int, Action>(Time.frameCount, fire));
	}

	void Update()
	{
		while (g_pending.Count > 0 && g_pending[0].Key < Time.frameCount)
		{
			Action fire = g_pending[0].Value;
			g_pending.RemoveAt(0);
			fire();
		}
	}

	internal static void FireBillingSupported(bool supported)
	{
		billingSupportedEvent?.Invoke(supported);
	}

	internal static void FirePurchaseSignatureVerified(Hashtable payload)
	{
		purchaseSignatureVerifiedEvent?.Invoke(payload);
	}

	internal static void FirePurchaseSucceeded(string productId, string payload)
	{
		purchaseSucceededEvent?.Invoke(productId, payload);
	}

	internal static void FirePurchaseCancelled(string productId, string payload)
	{
		purchaseCancelledEvent?.Invoke(productId, payload);
	}

	internal static void FirePurchaseRefunded(string productId, string payload)
	{
		purchaseRefundedEvent?.Invoke(productId, payload);
	}

	internal static void FirePurchaseFailed(string productId, string payload)
	{
		purchaseFailedEvent?.Invoke(productId, payload);
	}

	internal static void FireTransactionsRestored()
	{
		transactionsRestoredEvent?.Invoke();
	}

	internal static void FireTransactionRestoreFailed(string error)
	{
		transactionRestoreFailedEvent?.Invoke(error);
	}
}
