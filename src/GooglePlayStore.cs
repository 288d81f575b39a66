/*
 * Drives in-app purchases on Android through the IABAndroid billing plugin and ends each purchase
 * only after server validation. Buy records the pending product, currency details and callback,
 * starts the platform purchase and shows a busy dialog. The plugin's events then move a shared
 * transaction state from WORKING to SUCCEEDED, CANCELLED or FAILED. A verified-signature event
 * passes the signed data to the R2InAppPayments component added in Awake, and its completion
 * coroutine waits for that state to leave WORKING before reporting to the caller, closing the
 * dialog and saving the profile. Outside release Android builds, a timed fake flow replaces the
 * store, and only one purchase is tracked at a time because the pending fields are shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Google Play Store for Android implementation
/// </summary>
public class GooglePlayStore : MonoBehaviour 
{
	/// <summary>
	/// Delegate type for Buy callback
	/// </summary>
	public delegate void PurchaseCallback(Purchases.eProduct product, bool success);
	
	/// <summary>
	/// Set by Initialise and cleared on quit, so OnEnable initialises the plugin only when it is
	/// not already running.
	/// </summary>
	private bool m_initialised = false;
	/// <summary>
	/// Stays false until the plugin raises billingSupportedEvent with true; while it is false,
	/// RestoreTransactions and real purchases in Buy do nothing.
	/// </summary>
	private bool m_billingSupported = false;
	/// <summary>
	/// Callback for the one purchase in progress; each handler that reports clears it, so a caller
	/// is told at most once.
	/// </summary>
	private PurchaseCallback m_purchaseCallback = null;
	private R2InAppPayments m_r2Payments = null;
	
	/// <summary>
	/// Holds the last instance to run Awake; Instance returns it.
	/// </summary>
	private static GooglePlayStore g_instance = null;
	
	private enum eState
	{
		NONE,
		WORKING,
		CANCELLED,
		SUCCEEDED,
		FAILED
	}
	/// <summary>
	/// Shared between the billing event handlers and ProcessValidationComplete, which polls it
	/// until it leaves WORKING.
	/// </summary>
	private eState m_transactionState;
	
	private float m_inGameCurrencyAmount;
	/// <summary>
	/// NUM_PRODUCTS means no product has been requested yet; Buy overwrites it and the validation
	/// step reads it.
	/// </summary>
	private Purchases.eProduct m_product = Purchases.eProduct.NUM_PRODUCTS;
	private string m_inGameCurrencyType = string.Empty;
	
	/// <remarks>
	/// Awake is called when the script instance is being loaded.
	/// </remarks>
	void Awake ()
	{
		g_instance = this;
		
		// The validator is added to the same GameObject, so it runs its coroutines alongside this
		// store.
		m_r2Payments = gameObject.AddComponent<R2InAppPayments>();
	}
	
	// Initialises the IAB environment
	public void Initialise ()
	{
		// Initialise the IAB information.
		IABAndroid.init(R2Settings.PublicKey());
		
		// Only marks the flag; billing support is reported later through billingSupportedEvent.
		m_initialised = true;
	}
	
	void OnApplicationQuit ()
	{
		// Stop the billing service
		IABAndroid.stopBillingService();
		// Cleared so that a later OnEnable would initialise the plugin again.
		m_initialised = false;
	}
	
	/// <summary>
	/// Buy a product from Google Play store.  Callback will tell use when completed (but item might not have been granted).
	/// </summary>
	public void Buy(Purchases.eProduct product, PurchaseCallback callback, 
		string inGameCurrencyType = null, float inGameCurrencyAmount = 0f)
	{
		// True for non-pirate copies, and for pirate copies only when the purchase parameters
		// allow them.
		bool allowPiratePurchase = 
			!AntiPiracy.IsPirateCopy() ||
			InAppPurchaseParams.Instance().AllowPiratePurchases();
		// Real billing needs all three conditions; for example, a release Android pirate copy with
		// pirate purchases disallowed goes to the fake flow with success false.
		if (BuildSettings.IsRelease() && Application.platform == RuntimePlatform.Android && allowPiratePurchase)
		{
			// With billing unsupported, the call returns without showing the dialog or ever
			// invoking the callback.
			if (m_billingSupported)
			{
				// Set before the purchase starts so that ProcessValidationComplete waits for a
				// purchase outcome event.
				m_transactionState = eState.WORKING;

				m_product = product;
				m_inGameCurrencyType = inGameCurrencyType;
				m_inGameCurrencyAmount = inGameCurrencyAmount;
				m_purchaseCallback = callback;
				// The enum is mapped to the store's product ID string; the outcome arrives later
				// through the IABAndroidManager events.
				IABAndroid.purchaseProduct(Purchases.Instance().GetProductID(product));
	
				if (BuildSettings.UseLocalisedStrings())
				{
					BusyDialog.Instance().StartBeingBusy(Localization.instance.Get("TEXT_Store_Busy"));
				}
				else
				{
					BusyDialog.Instance().StartBeingBusy("Please wait...");
				}
			}
		}
		else
		{
			// Reports after two seconds with success equal to allowPiratePurchase, so outside
			// release Android a non-pirate copy always succeeds.
			StartCoroutine(DebugFakeBuyFlow(product, allowPiratePurchase, callback));
		
			if (BuildSettings.UseLocalisedStrings())
			{
				BusyDialog.Instance().StartBeingBusy(Localization.instance.Get("TEXT_Store_Busy"));
			}
			else
			{
				BusyDialog.Instance().StartBeingBusy("Please wait...");
			}
		}
	}
	
	/// <summary>
	/// Previously committed transactions can be restored
	/// </summary>
	public void RestoreTransactions ()
	{   
		// The result reaches transactionsRestoredEvent or transactionRestoreFailedEvent.
		if (m_billingSupported)
		{
			// Restore the transactions
			IABAndroid.restoreTransactions();
		}
	}
	
	/// <summary>
	/// Reports to the callback before closing the busy dialog, then saves the profile whether or
	/// not the purchase succeeded.
	/// </summary>
	private IEnumerator DebugFakeBuyFlow(Purchases.eProduct product, bool success, PurchaseCallback callback)
	{
		yield return new WaitForSeconds(2);

		if (callback != null)
		{
			callback(product, success);
		}
		
		if (success)
		{
			if (BuildSettings.UseLocalisedStrings())
			{
				BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Success"), true);
			}
			else
			{
				BusyDialog.Instance().EndBeingBusy("Transaction successful", true);
			}
		}
		else
		{
			if (BuildSettings.UseLocalisedStrings())
			{
				BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Fail"), false);
			}
			else
			{
				BusyDialog.Instance().EndBeingBusy("Transaction failed", false);
			}
		}

		// Save current state
		ProfileManager.Instance().Save();
	}
	
	// Debug - Call this to test case where items is purchased
	public void DebugTestPurchase ()
	{
		// Android test item - this will succeed.
		IABAndroid.purchaseProduct("android.test.purchased", "my magical payload of extra data");
	}
	
	// Debug - Call this to test case where items is refunded
	public void DebugTestRefund ()
	{
		// Generates test refund
		IABAndroid.purchaseProduct("android.test.refunded");
	}
	
	// Debug - Call this to test case where items is not available
	public void DebugTestUnavailableItem ()
	{
		// Generates test unavailable
		IABAndroid.purchaseProduct("android.test.item_unavailable");
	}
	
	public void DebugEnableHighDetailsLogs ()
	{
		// Do not leave code in that enables high detail logs
		IABAndroid.enableLogging(true);

		Debug.LogWarning("YOU HAVE ENABLED HIGH DETAIL LOGS. DO NOT DISTRIBUTE THE GENERATED APK PUBLICLY. IT WILL DUMP SENSITIVE INFORMATION TO THE CONSOLE!");
	}
	
	/// <summary>
	/// The handlers are added to static events, so each enable must be paired with the removal in
	/// OnDisable to avoid duplicate calls.
	/// </summary>
	void OnEnable () 
	{
		if (!m_initialised) 
		{
			Initialise();
		}
		
	    // Listen to all billing events
	    IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
	    IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
	    IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
	    IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
	    IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
	    IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
	    IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
	    IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}
	
	void OnDisable () 
	{
	    // Remove all event handlers
	    IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
	    IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
	    IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
	    IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
	    IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
	    IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
	    IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
	    IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}
	
	
	// Called when Android billing support is checked
	void billingSupportedEvent (bool isSupported)
	{
		m_billingSupported = isSupported;
	}
		    
	// Called when the signature has been validated
	void purchaseSignatureVerifiedEvent (Hashtable payload)
	{
		// Both keys must be present; a missing key yields null, and calling ToString on it throws.
		string signedData = payload["signedData"].ToString();
		string signature = payload["signature"].ToString();
		// Uses the product and currency stored by Buy rather than anything from the payload.
		m_r2Payments.StartValidation(signedData, signature, m_product, m_inGameCurrencyType, m_inGameCurrencyAmount, ValidationCompleted);
	}
    
	/// Called when a purchase is completed
	void purchaseSucceededEvent (string productId, string developerPayload)
	{
		// Does not notify the caller; ProcessValidationComplete does that once validation has also
		// finished.
		m_transactionState = eState.SUCCEEDED;
	}
	
	/// Called when a user cancels the activity
	void purchaseCancelledEvent (string productId, string developerPayload)
	{
		m_transactionState = eState.CANCELLED;
	
		if (m_purchaseCallback != null)
		{
			m_purchaseCallback(Purchases.GetProductEnum(productId), false);
			m_purchaseCallback = null;
		}
		
		if (BuildSettings.UseLocalisedStrings())
		{
			BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Cancel"), false);
		}
		else
		{
			BusyDialog.Instance().EndBeingBusy("Transaction canceled", false);
		}
	}
	
	/// Called when a purchase is refunded
	void purchaseRefundedEvent (string productId, string developerPayload)
	{
		// Ends the wait in ProcessValidationComplete like a cancellation, but no callback or
		// dialog update happens here.
		m_transactionState = eState.CANCELLED;
	}
	    
	/// Called when a purchase is failed
	void purchaseFailedEvent (string productId, string developerPayload)
	{
		m_transactionState = eState.FAILED;
		
		if (m_purchaseCallback != null)
		{
			m_purchaseCallback(Purchases.GetProductEnum(productId), false);
			m_purchaseCallback = null;
		}
		
		if (BuildSettings.UseLocalisedStrings())
		{
			BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Fail"), false);
		}
		else
		{
			BusyDialog.Instance().EndBeingBusy("Transaction failed", false);
		}
	}
	
	/// Called when restoring transactions is complete
	void transactionsRestoredEvent ()
	{
	}
	    
	/// Called when restoring transactions fails
	void transactionRestoreFailedEvent (string error)
	{
	}
    
	/// <summary>
	/// Continues as a coroutine so that it can wait on the billing state across frames.
	/// </summary>
	void ValidationCompleted(bool success)
	{
		StartCoroutine(ProcessValidationComplete(success));
	}
	
	/// <summary>
	/// For example, if validation finishes while the state is still WORKING, the loop checks once
	/// per frame; when purchaseSucceededEvent sets SUCCEEDED, the callback receives the server's
	/// verdict.
	/// </summary>
	private IEnumerator ProcessValidationComplete(bool success)
	{
		// Wait if we're doing billing
		while (m_transactionState == eState.WORKING)
		{
			yield return 0;
		}

		// Didn't successfully bill
		if (m_transactionState != eState.SUCCEEDED)
		{
			// Exits without invoking the callback or closing the dialog; purchaseCancelledEvent
			// and purchaseFailedEvent do both themselves.
			success = false;
			yield break;
		}

		// The logged event reads "IAP VALIDATION True" or "IAP VALIDATION False".
		if (m_purchaseCallback != null)
		{
			m_purchaseCallback(m_product, success);
			m_purchaseCallback = null;
		}
		
		// Flurry
		FlurryBinding.logEvent("IAP VALIDATION " + success, false);
		
		// Update the dialog based on the success.
		if (BusyDialog.Instance() != null)
		{
			if (success)
			{
				if (BuildSettings.UseLocalisedStrings())
				{
					BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Success"), true);				
				}
				else
				{
					BusyDialog.Instance().EndBeingBusy("Transaction successful", true);							
				}
			}
			else
			{
				if (BuildSettings.UseLocalisedStrings())
				{
					BusyDialog.Instance().EndBeingBusy(Localization.instance.Get("TEXT_Store_Fail"), false);				
				}
				else
				{
					BusyDialog.Instance().EndBeingBusy("Transaction failed", false);							
				}
			}
		} 
		else
		{
			Debug.LogWarning("BusyDialog null");
		}
						
		// Save current state
		if (success)
		{
			// The profile is saved only after a verified purchase.
			if (ProfileManager.Instance() != null)
			{
				ProfileManager.Instance().Save();
			}
			else
			{
				Debug.LogWarning("ProfileManager null");
			}
		}
	}
	
	
	/// <summary>
	/// Gets the singleton instance.
	/// </summary>
	public static GooglePlayStore Instance()
	{
		return g_instance;
	}
}
