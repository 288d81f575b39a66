/*
 * Relays an OnResearchFinished call to every GameObject in m_targets through Unity's SendMessage.
 */
using UnityEngine;

/// <summary>
/// Send research notification when sharing is done.
/// </summary>
public class ShareResearch : MonoBehaviour 
{
	public GameObject [] m_targets;

	public void OnResearchFinished ()
	{
		foreach (GameObject target in m_targets)
		{
			target.SendMessage("OnResearchFinished");
		}
	}
}
