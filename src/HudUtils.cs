using UnityEngine;

/// <summary>
/// Look-ups for the HUD's parts.
/// </summary>
public class HudUtils
{
	public static HudButton FindButton(Transform parent, string name)
	{
		return parent.FindChild(name).GetComponent<HudButton>();
	}
}
