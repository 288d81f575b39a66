using UnityEngine;
using System.Collections;

/// <summary>
/// The game's client of the server's inventory: buys and uses up the player's items there, one
/// request at a time, and hands back the balances the server holds.
/// </summary>
public class R2Inventory : MonoBehaviour
{
	public delegate void BalancesCallback(bool success, Hashtable balances);

	bool m_isBusy = false;

	public bool IsBusy()
	{
		return m_isBusy;
	}

	/// <summary>
	/// Adds amount of the item on the server (0 only reads its balance); record is false for such
	/// inquiries.
	/// </summary>
	public void Purchase(string item, int amount, string currency, float price, bool record, BalancesCallback callback)
	{
		Hashtable data = new Hashtable();
		data["item"] = item;
		data["amount"] = amount;
		data["currency"] = currency;
		data["price"] = price;
		data["record"] = record;
		StartCoroutine(Post("purchase", data, callback));
	}

	public void Consume(string item, int amount, BalancesCallback callback)
	{
		Hashtable data = new Hashtable();
		data["item"] = item;
		data["amount"] = amount;
		StartCoroutine(Post("consume", data, callback));
	}

	/// <summary>
	/// Succeeds when the server answers with its balances, also when it refuses to use up more
	/// than it holds, so the caller can match them.
	/// </summary>
	IEnumerator Post(string action, Hashtable data, BalancesCallback callback)
	{
		m_isBusy = true;

		string url = R2Settings.ServerURL() + "players/" + R2Settings.PlayerToken() + "/inventory/" + action;
		HTTP.Request request = new HTTP.Request("POST", url, HttpUtils.GetJsonBytes(MiniJSON.JsonEncode(data)));
		request.AddHeader("X-R2-Developer", R2Settings.DevToken());
		request.AddHeader("Content-Type", "application/json");
		request.Send();

		while (!request.isDone)
		{
			yield return 0;
		}

		m_isBusy = false;

		Hashtable response = MiniJSON.JsonDecode(request.response.Text) as Hashtable;
		Hashtable balances = response != null ? response["balances"] as Hashtable : null;
		if (balances == null)
		{
			Debug.LogWarning("Inventory " + action + " failed: " + request.response.status);
		}
		callback(balances != null, balances);
	}
}
