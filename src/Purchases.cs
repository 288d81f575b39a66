using UnityEngine;

/// <summary>
/// The products sold in the store: their ids ("gold_pack_1", ...), prices in the store's currency
/// and what kind each is.
/// </summary>
public class Purchases : MonoBehaviour
{
	public enum eProduct
	{
		GOLD_PACK_1,
		GOLD_PACK_2,
		GOLD_PACK_3,
		GOLD_PACK_4,
		GOLD_PACK_5,
		GOLD_PACK_6,
		CREDITS_PACK_1,
		CREDITS_PACK_2,
		CREDITS_PACK_3,
		CREDITS_PACK_4,
		CREDITS_PACK_5,
		CREDITS_PACK_6,
		RESEARCH_PACK_1,
		RESEARCH_PACK_2,
		RESEARCH_PACK_3,
		XP_BOOST_1,
		XP_BOOST_2,
		RAPIER_1,
		GRENADES_1,
		SOLDIER_1,
		SOLDIER_2,
		SOLDIER_3,
		SOLDIER_4,
		HEALTH_PACK_1,
		NUM_PRODUCTS
	}

	public string m_currencyCode = "USD";

	// One price a product, in eProduct order.
	public float[] m_prices = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f,
								0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 39.99f,
								4.99f, 9.99f, 19.99f,
								0.99f, 2.99f, 1.99f, 1.99f,
								4.99f, 9.99f, 9.99f, 9.99f, 1.99f };

	static Purchases g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static Purchases Instance()
	{
		return g_instance;
	}

	public string GetCurrencyCode()
	{
		return m_currencyCode;
	}

	public string GetProductID(eProduct product)
	{
		return product.ToString().ToLower();
	}

	public float GetProductPrice(eProduct product)
	{
		return m_prices[(int)product];
	}

	/// <summary>
	/// The product of a store id; a dotted id is matched on its last part. NUM_PRODUCTS when none.
	/// </summary>
	public static eProduct GetProductEnum(string productId)
	{
		string id = productId.Substring(productId.LastIndexOf('.') + 1);
		for (eProduct product = 0; product < eProduct.NUM_PRODUCTS; ++product)
		{
			if (string.Compare(id, product.ToString(), true) == 0)
			{
				return product;
			}
		}
		return eProduct.NUM_PRODUCTS;
	}

	public static bool IsCreditPack(eProduct product)
	{
		return product >= eProduct.CREDITS_PACK_1 && product <= eProduct.CREDITS_PACK_6;
	}

	/// <summary>
	/// The products that last a number of days.
	/// </summary>
	public static bool IsABoost(eProduct product)
	{
		return product >= eProduct.XP_BOOST_1 && product <= eProduct.GRENADES_1;
	}

	public static bool IsSoldier(eProduct product)
	{
		return product >= eProduct.SOLDIER_1 && product <= eProduct.SOLDIER_4;
	}
}
