using UnityEngine;

/// <summary>
/// Runs the front end's game time: while enabled, each frame sends OnApplyTimeLapse with the frame
/// time scaled by TimeData's time scale to the objects that take it.
/// </summary>
public class FETimeManager : MonoBehaviour
{
	static FETimeManager	g_instance = null;
	public static FETimeManager Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	void Update()
	{
		float dt = Time.deltaTime * TimeData.Instance().GetTimeScale();
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("OnApplyTimeLapse", dt, SendMessageOptions.DontRequireReceiver);
		}
	}
}
