/*
 * Sells a timed boost: on enable it reads the boost's duration and amount for its product from the
 * purchase parameters and shows them on the "Button" and "Amount" labels. A click starts a store
 * purchase, and its callback logs the result to analytics. On success it awards the boost from the
 * values cached in OnEnable, refreshes any boost status widget and plays a sound. If OnEnable
 * skipped its block, the fields keep their earlier values, which start at zero.
 */
using UnityEngine;

/// <summary>
/// IAP Boost widget.
/// </summary>
class IAPBoostWidget : MonoBehaviour
{
	private float m_expiryInDays = 0;
	private float m_boostAmount = 0;
	
	public Purchases.eProduct m_productID = Purchases.eProduct.NUM_PRODUCTS;
	
	
	private void Awake()
	{
		if (Purchases.IsABoost(m_productID) == false)
		{ 
			Debug.LogError("IAPBoostWidget: Product ID is not a boost on: " + name);
		}
	}
	
	// Use this for initialization
	void OnEnable ()
	{
		if (Purchases.Instance() && InAppPurchaseParams.Instance())
		{	
			m_expiryInDays = InAppPurchaseParams.Instance().GetExpiryInDays(m_productID);
			m_boostAmount = InAppPurchaseParams.Instance().GetBoostAmount(m_productID);

			var buttonLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "Button");
			if (BuildSettings.UseLocalisedStrings())
			{
				buttonLabel.text = string.Format(Localization.instance.Get("TEXT_Duration_Days"), (int)m_expiryInDays);
			}
			else
			{
				buttonLabel.text = ((int)m_expiryInDays).ToString()+" days";				
			}
			
			var amountText = GameObjectUtils.GetChildComponent<UILabel>(transform, "Amount");
			// The fraction becomes a truncated percentage, so 0.255 gives 25.5 and shows "+25%".
			amountText.text = "+" + ((int)(m_boostAmount * 100f)).ToString() + "%";
		}
	}
	

	private void OnBuyWithMoneyClicked()
	{
		if (Purchases.IsABoost(m_productID))
		{		
			GooglePlayStore.Instance().Buy(m_productID, PurchaseCallback);
			AnalyticsTracker.Instance().LogPurchaseStarted(m_productID);
		}
	}
	
	void PurchaseCallback(Purchases.eProduct product, bool success)
	{
		if (success)
		{
			OnSuccessfullPurchase();
			AnalyticsTracker.Instance().LogPurchaseConfirmed(m_productID);
		}
		else
		{
			AnalyticsTracker.Instance().LogPurchaseCancelled(m_productID);
		}
	}
	
	void OnSuccessfullPurchase()
	{
		// Only the two XP boost IDs award anything; any other boost product still refreshes the
		// status widget and plays the sound.
		switch (m_productID)
		{
		case Purchases.eProduct.XP_BOOST_1:
		case Purchases.eProduct.XP_BOOST_2:
			PlayerData15.Instance().AwardBoost(PlayerData15.eBoostType.XP, m_boostAmount, m_expiryInDays);
			break;
		}
		
		// Refresh boost widget, if present
		if (BoostStatusWidget.Instance())
		{
			BoostStatusWidget.Instance().Refresh();
		}
		
		// Play sound
		MusicManager.Instance().OnIAP();
	}
}
