using UnityEngine;

/// <summary>
/// Its children are the currency popups; IsShowing is true while one of them is active. Spending
/// more than the player has shows the popup to buy that currency instead.
/// </summary>
public class GameCurrencyController : MonoBehaviour
{
	static GameCurrencyController g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static GameCurrencyController Instance()
	{
		return g_instance;
	}

	public bool IsShowing()
	{
		foreach (Transform popup in transform)
		{
			if (popup.gameObject.active)
			{
				return true;
			}
		}
		return false;
	}

	public void CloseAll()
	{
		foreach (Transform popup in transform)
		{
			popup.gameObject.SetActiveRecursively(false);
		}
	}

	public bool SpendCredits(int cost, string reason)
	{
		if (PlayerData15.Instance().GetNumCredits() < cost)
		{
			ShowConfirmCreditsPurchase();
			return false;
		}
		PlayerData15.Instance().AdjustCredits(-cost);
		Debug.Log("GameCurrencyController: " + cost + " credits spent: " + reason);
		return true;
	}

	public bool SpendZomberries(int cost, string reason)
	{
		if (PlayerData15.Instance().GetNumZomberries() < cost)
		{
			ShowPopup("ZomberriesPopup");
			return false;
		}
		PlayerData15.Instance().AdjustZomberries(-cost);
		Debug.Log("GameCurrencyController: " + cost + " zomberries spent: " + reason);
		return true;
	}

	public void ShowConfirmCreditsPurchase()
	{
		ShowPopup("CreditsPopup");
	}

	public void ShowConfirmResearchPointPurchase()
	{
		ShowPopup("ResearchPointsPopup");
	}

	void ShowPopup(string popupName)
	{
		transform.FindChild(popupName).gameObject.SetActiveRecursively(true);
	}
}
