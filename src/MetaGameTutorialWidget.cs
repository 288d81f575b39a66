using UnityEngine;

/// <summary>
/// The front end's tutorial overlay; it is showing while its object is active.
/// </summary>
public class MetaGameTutorialWidget : MonoBehaviour
{
	static MetaGameTutorialWidget g_instance = null;

	void Awake()
	{
		g_instance = this;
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
