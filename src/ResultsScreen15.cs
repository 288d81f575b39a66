using UnityEngine;

/// <summary>
/// The mission results: its panels show one after another (each is sent OnShow with this screen
/// and calls PanelFinished when done); after the last the results are applied and the front end
/// loads.
/// </summary>
public class ResultsScreen15 : MonoBehaviour
{
	public GameObject[] m_panels = new GameObject[0];

	int m_currentPanel = -1;

	void Start()
	{
		foreach (GameObject panel in m_panels)
		{
			panel.SetActiveRecursively(false);
		}
		PanelFinished();
	}

	public void PanelFinished()
	{
		m_currentPanel++;
		if (m_currentPanel < m_panels.Length)
		{
			m_panels[m_currentPanel].SetActiveRecursively(true);
			m_panels[m_currentPanel].SendMessage("OnShow", this);
		}
		else
		{
			CurrentMissionResults.Instance().ApplyResults();
			FlowController.Instance().LoadFrontEnd(false);
		}
	}
}
