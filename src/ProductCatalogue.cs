/*
 * Keeps the store's product list (id, displayed price, title and availability) and the set of
 * order ids already consumed, which persists in PlayerPrefs. Lookups match ids case-insensitively
 * and ignore any dotted prefix, so store-qualified ids find the short ids stored here. The
 * consumed-order set is loaded the first time a product is added to an empty list, and it is saved
 * each time a new order is consumed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProductCatalogue
{
	private class Product
	{
	    public Product(string id, string price, string title)
	    {
	        m_id = id;
	        m_price = price;
	        m_title = title;
	    }

	    public string m_id;
	    public string m_price;
	    public string m_title;
	    /// <summary>
	    /// A new product counts as purchasable until SetProductAvailable reports otherwise.
	    /// </summary>
	    public bool m_available = true;		// Until we know otherwise that is
	}

	private List<Product> m_products = new List<Product>(6);
	private List<string>  m_consumedOrders = new List<string>();

	/// <summary>
	/// Only the product list is emptied; consumed orders stay in memory, and the next AddProduct
	/// reloads them from PlayerPrefs.
	/// </summary>
	public void Clear()
	{
		m_products.Clear();
	}

	public void AddProduct(string id, string price, string title)
	{
		Product product = FindProduct(id);
	    // Re-adding a known id refreshes its price and title in place rather than creating a
	    // duplicate, and it keeps the product's availability flag.
	    if (product != null)
	    {
	        product.m_price = price;
	        product.m_title = title;
	    }
	    else
		{
			if (m_products.Count == 0)
			{
				ReadConsumedOrders();
			}
			m_products.Add(new Product(id, price, title));
	    }
	}

	public bool IsAvailableForPurchase(string id)
	{
		Product product = FindProduct (id);
		if (product == null)
			return false;
		return product.m_available;
	}

	public string GetPrice(string id)
	{
		Product product = FindProduct (id);
		if (product == null)
			return string.Empty;
		return product.m_price;
	}

	public string GetTitle(string id)
	{
		Product product = FindProduct (id);
		if (product == null)
			return string.Empty;
		return product.m_title;
	}

	public List<string> GetProductList()
	{
		List<string> productIds = new List<string>();
		foreach (Product product in m_products)
		{
			productIds.Add(product.m_id);
		}
		return productIds;
	}
	
	public void SetProductAvailable(string id, bool state)
	{
		Product product = FindProduct (id);
		if (product != null)
			product.m_available = state;
	}

    public string GetProductCurrencyType(string productId)
    {
        // Matching is done on lower-case substrings; for example, "Gold_Pack_2" gives "Gold", and
        // an id with neither marker gives null.
        productId = productId.ToLower();
        
        if (productId.Contains("gold_pack"))
            return "Gold";
        else if (productId.Contains("credits_pack"))
            return "Credits";
        else
            return null;
    }

    public int GetProductCurrencyAmount(string productId)
    {
        productId = productId.ToLower();
        
        if (productId.Contains("gold_pack"))
            return InAppPurchaseParams.Instance().GetGoldInPack(Purchases.GetProductEnum(productId));
        else if (productId.Contains("credits_pack"))
            return InAppPurchaseParams.Instance().GetCreditsInPack(Purchases.GetProductEnum(productId));
        else
            return 0;
    }

	public void AddTestProducts()
	{
		AddProduct("gold_pack_1", "$0.99", "A few pieces");
		AddProduct("gold_pack_2", "$4.99", "Serious impact");
		AddProduct("gold_pack_3", "$9.99", "Contender");
		AddProduct("gold_pack_4", "$19.99", "Game changer");
		AddProduct("gold_pack_5", "$49.99", "Epic bundle");
		AddProduct("gold_pack_6", "$99.99", "Ultimate");
		
		AddProduct("research_pack_1", "$4.99", "Lab Assistant");
		AddProduct("research_pack_2", "$9.99", "Scientist");
		AddProduct("research_pack_3", "$19.99", "Brainiac");
		AddProduct("research_pack_4", "$99.99", "The Einstein");
	}

	private Product FindProduct(string id)
	{
		// Only the text after the last dot is kept, so "com.game.gold_pack_1" becomes
		// "gold_pack_1" before the case-insensitive comparison.
		if (id.Contains(".")) {
			id = id.Substring(id.LastIndexOf ('.')+1);
		}
		foreach (Product product in m_products) {
			if (string.Compare(id, product.m_id, true) == 0)
				return product;
		}
		return null;
	}

	public void ConsumeOrder(string orderId)
	{
		// Repeated ids are ignored, so the list holds each order once and is rewritten only when
		// it changes.
		if (!m_consumedOrders.Contains(orderId))
		{
			m_consumedOrders.Add(orderId);
			WriteConsumedOrders();
		}
	}

	public bool IsOrderConsumed(string orderId)
	{
		return m_consumedOrders.Contains(orderId);
	}

	public void ReadConsumedOrders()
	{
		if (PlayerPrefs.HasKey("consumed_orders"))
		{
			string orders = PlayerPrefs.GetString("consumed_orders");
			if (!string.IsNullOrEmpty(orders))
			{
				// Empty segments, such as one left by a trailing ';', and repeated ids are dropped
				// while the list is rebuilt.
				string [] orderList = orders.Split(';');
				if (orderList != null && orderList.Length > 0)
				{
					m_consumedOrders.Clear();
					foreach(string order in orderList) 
					{
						if (!string.IsNullOrEmpty(order) && !m_consumedOrders.Contains(order))
							m_consumedOrders.Add(order);
					}
				}
			}
		}
	}

	public void WriteConsumedOrders()
	{
		// With no consumed orders nothing is written, so an empty list never clears a previously
		// stored value.
		if (m_consumedOrders.Count > 0)
		{
			string orders = string.Join(";", m_consumedOrders.ToArray());
			PlayerPrefs.SetString("consumed_orders", orders);
		}
	}
}
