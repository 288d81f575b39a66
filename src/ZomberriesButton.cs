using UnityEngine;

/// <summary>
/// Shows a zomberry price on its label. On a click the price is paid through the
/// GameCurrencyController, and once paid the widgets above it are sent m_paidMessage.
/// </summary>
public class ZomberriesButton : MonoBehaviour
{
	public string	m_paidMessage = "OnZomberriesPaid";

	int		m_numZomberries;
	string	m_description = string.Empty;

	public void SetNumZomberriesNeeded(int numZomberries, string description)
	{
		m_numZomberries = numZomberries;
		m_description = description;
		GetComponentsInChildren<UILabel>(true)[0].text = "" + numZomberries;
	}

	void OnClick()
	{
		if (GameCurrencyController.Instance().SpendZomberries(m_numZomberries, m_description))
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(m_paidMessage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
