using UnityEngine;

/// <summary>
/// The in-mission HUD, drawn by the camera under it.
/// </summary>
public class Hud : MonoBehaviour
{
	static Hud g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static Hud Instance()
	{
		return g_instance;
	}

	public Camera GetHUDCamera()
	{
		return GetComponentInChildren<Camera>();
	}
}
