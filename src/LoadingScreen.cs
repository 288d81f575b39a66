using UnityEngine;

/// <summary>
/// The mission's own loading screen; StartReloading loads the mission again.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	static LoadingScreen g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static LoadingScreen Instance()
	{
		return g_instance;
	}

	public void StartReloading()
	{
		FlowController.Instance().LoadMission();
	}
}
