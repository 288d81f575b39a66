using UnityEngine;

/// <summary>
/// The mission's camera (on the same object).
/// </summary>
public class InGameCamera : MonoBehaviour
{
	static InGameCamera g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static InGameCamera Instance()
	{
		return g_instance;
	}
}
