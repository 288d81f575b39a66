using UnityEngine;

/// <summary>
/// Shows the XP boost running, if any, on its "Amount" label.
/// </summary>
public class BoostStatusWidget : MonoBehaviour
{
	static BoostStatusWidget g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static BoostStatusWidget Instance()
	{
		return g_instance;
	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		float boost = PlayerData15.Instance().GetBoost(PlayerData15.eBoostType.XP);
		UILabel amountText = GameObjectUtils.GetChildComponent<UILabel>(transform, "Amount");
		amountText.text = boost > 0 ? "+" + ((int)(boost * 100f)).ToString() + "% XP" : string.Empty;
	}
}
