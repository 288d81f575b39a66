using UnityEngine;

/// <summary>
/// Makes the panels below it rebuild their widgets, by turning them off and on again.
/// </summary>
public class UIPanelRebuilder : MonoBehaviour
{
	public void Rebuild()
	{
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
		{
			panel.enabled = false;
			panel.enabled = true;
		}
	}
}
