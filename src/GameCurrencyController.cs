using UnityEngine;

/// <summary>
/// Its children are the currency popups; IsShowing is true while one of them is active.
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
}
