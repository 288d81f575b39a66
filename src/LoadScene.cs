using UnityEngine;

/// <summary>
/// Loads a scene by name behind the loading screen.
/// </summary>
public class LoadScene : MonoBehaviour
{
	static LoadScene g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static LoadScene Instance()
	{
		return g_instance;
	}

	public void LoadLevel(string levelName)
	{
		Debug.Log("LoadScene: loading " + levelName);
		LoadingScreen15.Instance().Show(delegate { Application.LoadLevel(levelName); });
	}
}
