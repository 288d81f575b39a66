/*
 * Sends a store purchase's signed data and signature to the R2 payments server and reports whether
 * the server marked it verified. StartValidation builds the request body as JSON. A coroutine then
 * posts it with the developer token header, polls until it is done and parses the reply. Only one
 * callback slot is kept, so a second StartValidation before the first finishes replaces the
 * earlier callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Validates the signed data provided by an in-app store (Google Play, etc.) with 
/// the R2 server. 
/// </summary>
/// <remarks>
/// The R2 server will hit the relevant store to validate the data (using its public key),
/// and will tell us whether the purchase is genuine or not.
/// </remarks>
public class R2InAppPayments : MonoBehaviour
{	
	public delegate void ValidationCompleted(bool success);
	
	/// <summary>
	/// Cleared after one call, so each validation reports once.
	/// </summary>
	private ValidationCompleted m_callback = null;
	
	/// <summary>
	/// True only while the HTTP request is in flight.
	/// </summary>
	private bool m_isBusy = false;
	
	void Awake()
	{
	}
	
	public bool IsBusy()
	{
		return m_isBusy;
	}
	
	/// <summary>
	/// Starts the validation process for purchased in-game item.
	/// </summary>
	public void StartValidation(string signedData, string signature, Purchases.eProduct product, string currency, float amount, ValidationCompleted callback)
	{
		m_callback = callback;
	
	    Hashtable signedDataHt = new Hashtable();
	    signedDataHt.Add("content", signedData);
	    signedDataHt.Add("signature", signature);
	    
	    Hashtable purchaseData = new Hashtable();
	    purchaseData.Add("type", "android_market");
	    purchaseData.Add("data", signedDataHt);
		// A null currency falls back to "R2".
		purchaseData.Add("currency", currency != null ? currency : "R2");
		purchaseData.Add("amount", amount);
		
		purchaseData.Add ("cost_currency", Purchases.Instance().GetCurrencyCode());		// required for purchases
		purchaseData.Add ("cost", Purchases.Instance().GetProductPrice(product));		// required for purchases
		
	    string jsonPurchaseData = MiniJSON.JsonEncode(purchaseData);
	   	
		StartCoroutine(DoServerValidation(jsonPurchaseData));
	}
	
	private IEnumerator DoServerValidation(string postData)
	{
        m_isBusy = true;
        
        byte[] postDataBytes=null;
        // A null body leads to a POST with null bytes.
        if (postData != null)
        {
        	postDataBytes = HttpUtils.GetJsonBytes(postData);
        }
        	
		HTTP.Request request = new HTTP.Request("POST", R2Settings.PaymentsURL(), postDataBytes);

		request.AddHeader("X-R2-Developer", R2Settings.DevToken());
		request.AddHeader("Content-Type", "application/json");
		request.AddHeader("Accept", "*/*");				
		request.Send();
		
		// Polls once per frame until the request finishes.
		while(!request.isDone)
		{
			yield return 0;
		}

        m_isBusy = false;
	
		// Stays false unless the reply has status 200 and is a JSON object whose "verified" value
		// is a bool; a 500 status, or "verified" sent as the string "true", yields false.
		bool valid = false;
		if (request.response != null)
		{
	    	if (request.response.status == 200)
	    	{
		    	if (!string.IsNullOrEmpty(request.response.Text))
		    	{
		    		Hashtable response = MiniJSON.JsonDecode(request.response.Text) as Hashtable;
		    		if (response != null && response["verified"] is bool)
		    		{
		    			valid = (bool)response["verified"];
		    		}
		    	}  
	    	}
		}	
		
		if (m_callback != null)
		{
			m_callback(valid);
			m_callback = null;
		}
	}
}
