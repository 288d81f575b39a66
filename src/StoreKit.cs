/*
 * Provides a purchase shortcut and a fixed price list without contacting any store. Buy invokes
 * the callback at once and shows a success message if the purchase pop-up exists. GetPriceList
 * builds four prices on its first call and reuses them after that. Awake registers the singleton
 * that Instance returns.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// Store kit.
/// </summary>
public class StoreKit : MonoBehaviour 
{
	public enum eProduct
	{
		ONE_MILLION,
		TWO_HUNDRED_K,
		XP_MULTIPLIER,
		CREDITS_MULTIPLIER,
		NUM_PRODUCTS
	}
	
	public delegate void PriceListCallback(List<string> priceList);
	
	public delegate void ProductPurchasedCallback();
		
	private enum eProductState
	{
		OK,
		BAD,
		UNKNOWN
	}
	
	private List<string> m_priceList = null;
	/// <summary>
	/// Never changed from UNKNOWN, so IsAppStoreDown returns false.
	/// </summary>
	private eProductState m_productState = eProductState.UNKNOWN;
		
	private static StoreKit g_instance = null;
	
	
	public void Buy(eProduct product, ProductPurchasedCallback callback)
	{	
		// The callback must be non-null; a null one throws before the message is shown.
		callback.Invoke();
		if (FrontEndPurchasePopUp.Instance())
			FrontEndPurchasePopUp.Instance().ShowMessage("In-App Purchase Successful",2);
	}
	
	// Gets a fixed price list.
	public void GetPriceList(PriceListCallback callback)
	{
		// Built once and reused, so every caller receives the same list instance.
		if (m_priceList == null)
			m_priceList = new List<string>(4) {"3.99", "1.99", "0.69", "0.69"};
		
		callback.Invoke(m_priceList);
	}
	
	// Does not make sense for Android
	public bool IsAppStoreDown()
	{ 
		return m_productState == eProductState.BAD;
	}
			
	void Awake ()
	{
		g_instance = this;
	}
	
	/// <summary>
	/// Instance
	/// </summary>
	public static StoreKit Instance()
	{
		return g_instance;
	}
	
	
}
