/*
 * Sells a pack of credits: on enable it caches the pack size for its product and shows it on the
 * "Button" label. A click starts a store purchase that carries that count, and the callback awards
 * the cached credits, plays a sound and logs the result to analytics.
 */
using UnityEngine;

/// <summary>
/// IAP credits widget.
/// </summary>
class IAPCreditsWidget : MonoBehaviour
{
	private int m_numCredits = 0;
	
	public Purchases.eProduct m_productID = Purchases.eProduct.NUM_PRODUCTS;
	
	
	private void Awake()
	{
		if (Purchases.IsCreditPack(m_productID) == false)
		{ 
			Debug.LogError("IAPCreditsWidget: Product ID is not a credits pack on: " + name);
		}
	}
	
	// Use this for initialization
	void OnEnable ()
	{
		if (Purchases.Instance() && InAppPurchaseParams.Instance())
		{
			m_numCredits = InAppPurchaseParams.Instance().GetCreditsInPack(m_productID);

			var buttonLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "Button");
			buttonLabel.text = NGUIUtils.GetNiceCredits(m_numCredits);
		}
	}

	
	private void OnBuyWithMoneyClicked()
	{
		if (Purchases.IsCreditPack(m_productID))
		{		
			GooglePlayStore.Instance().Buy(m_productID, PurchaseCallback, "Credits", m_numCredits);
			AnalyticsTracker.Instance().LogPurchaseStarted(m_productID, 0, m_numCredits);
		}
	}
	
	void PurchaseCallback(Purchases.eProduct product, bool success)
	{
		// A purchase reported as successful is still logged as cancelled, and awards nothing, when
		// the returned product is not a credit pack.
		if (success && Purchases.IsCreditPack(product))
		{
			OnSuccessfullPurchase();
			AnalyticsTracker.Instance().LogPurchaseConfirmed(m_productID, 0, m_numCredits);
		}
		else
		{
			AnalyticsTracker.Instance().LogPurchaseCancelled(m_productID, 0, m_numCredits);
		}
	}
	
	void OnSuccessfullPurchase()
	{
		PlayerData15.Instance().AwardIAPCredits(m_numCredits, m_productID);
		
		// Play sound
		MusicManager.Instance().OnIAP();
	}
}
