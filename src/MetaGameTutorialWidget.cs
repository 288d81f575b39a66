using UnityEngine;

/// <summary>
/// The front end's tutorial overlay; it is showing while its object is active. It hides itself when
/// it wakes, and the tutorial's start shows it.
/// </summary>
public class MetaGameTutorialWidget : MonoBehaviour
{
	static MetaGameTutorialWidget g_instance = null;

	void Awake()
	{
		g_instance = this;
		gameObject.SetActiveRecursively(false);
	}

	public static MetaGameTutorialWidget Instance()
	{
		return g_instance;
	}

	public bool IsShowing()
	{
		return gameObject.active;
	}

	public void ForceClose()
	{
		gameObject.SetActiveRecursively(false);
	}
}
