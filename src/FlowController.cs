using UnityEngine;

/// <summary>
/// Moves the game between its levels: the front end, the story before the first mission, the
/// mission and its results. The loading screen fades in, the level loads, and the loading screen
/// fades out. It lives on the game's root object, which stays through the loads.
/// </summary>
public class FlowController : MonoBehaviour
{
	public string m_frontEndLevel = "FrontEnd";
	public string m_preMissionStoryLevel = "PreMissionStory";
	public string m_missionLevel = "Mission";
	public string m_resultsLevel = "Results";

	private static FlowController g_instance = null;

	private bool m_loading = false;
	private bool m_openSoldierSelect = false;

	public static FlowController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// With upgradeToSoldierSelect the front end opens at the soldier select screen.
	/// </summary>
	public void LoadFrontEnd(bool upgradeToSoldierSelect)
	{
		if (LoadLevel(m_frontEndLevel))
		{
			m_openSoldierSelect = upgradeToSoldierSelect;
		}
	}

	public void LoadPreMissionStory()
	{
		LoadLevel(m_preMissionStoryLevel);
	}

	/// <summary>
	/// False when another level is still loading or the loading screen still fades out.
	/// </summary>
	public bool LoadMission()
	{
		return LoadLevel(m_missionLevel);
	}

	public void LoadResultsScreen()
	{
		LoadLevel(m_resultsLevel);
	}

	private bool LoadLevel(string level)
	{
		if (m_loading || !LoadingScreen15.Instance().IsFinishedFading())
		{
			return false;
		}
		m_loading = true;
		Debug.Log("FlowController: loading " + level);
		LoadingScreen15.Instance().Show(delegate { Application.LoadLevel(level); });
		return true;
	}

	void OnLevelWasLoaded(int level)
	{
		m_loading = false;
		if (m_openSoldierSelect)
		{
			m_openSoldierSelect = false;
			FrontEndStateController.Instance().TransitionToNewScreen("SquadSelectScreen");
		}
		LoadingScreen15.Instance().Hide();
	}
}
