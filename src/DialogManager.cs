using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the dialogs found among its children; each Show... call inits one and shows it. Calls with no
/// dialog of their own use the yes/no or the character dialog.
/// </summary>
public class DialogManager : MonoBehaviour
{
	List<GameObject> m_dialogs = new List<GameObject>();
	YesNoDialog m_yesNoDialog;
	CharacterDialog m_characterDialog;
	SideMissionDetailsDialog m_sideMissionDialog;
	ContinueCallback m_continueCallback;
	bool m_continued;

	static DialogManager g_instance = null;

	void Awake()
	{
		g_instance = this;
		m_yesNoDialog = FindDialog<YesNoDialog>();
		m_characterDialog = FindDialog<CharacterDialog>();
		CloseAll();
	}

	public static DialogManager Instance()
	{
		return g_instance;
	}

	T FindDialog<T>() where T : Component
	{
		T dialog = GetComponentsInChildren<T>(true)[0];
		m_dialogs.Add(dialog.gameObject);
		return dialog;
	}

	public bool IsShowing()
	{
		foreach (GameObject dialog in m_dialogs)
		{
			if (dialog.active)
			{
				return true;
			}
		}
		return false;
	}

	public void CloseAll()
	{
		foreach (GameObject dialog in m_dialogs)
		{
			dialog.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shown before Init, so a dialog seen for the first time has woken, and parts an earlier Init
	/// hid come back.
	/// </summary>
	void Show(Component dialog)
	{
		dialog.gameObject.SetActiveRecursively(true);
	}

	public void ShowYesNo(string message, string yesLabel, string noLabel, YesNoCallback callback)
	{
		Show(m_yesNoDialog);
		m_yesNoDialog.Init(message, yesLabel, noLabel, -1.0f, callback);
	}

	public void ShowCharacter(string message, bool tickerText, float autoContinueAfterTime)
	{
		Show(m_characterDialog);
		m_characterDialog.Init(message, tickerText, autoContinueAfterTime, string.Empty, null);
	}

	public void ShowContinue(string message, ContinueCallback callback)
	{
		ShowContinue(message, "Continue", callback);
	}

	/// <summary>
	/// The button carries the label and calls back. The dialog hides after calling back, so the
	/// callback runs on the next frame, where a dialog it shows stays up.
	/// </summary>
	public void ShowContinue(string message, string buttonLabel, ContinueCallback callback)
	{
		m_continueCallback = callback;
		Show(m_characterDialog);
		m_characterDialog.Init(message, false, 0.0f, buttonLabel, callback != null ? new ContinueCallback(OnContinued) : null);
	}

	void OnContinued()
	{
		m_continued = true;
	}

	void Update()
	{
		if (m_continued)
		{
			m_continued = false;
			m_continueCallback();
		}
	}

	/// <summary>
	/// The contract's brief; with a callback it asks whether to take it on. The dialog (kept hidden
	/// until shown) is found on first use.
	/// </summary>
	internal void ShowSideMissionBrief(GlobeLocationData location, SideMissionDetailsDialog.AcceptMissionCallback callback)
	{
		if (m_sideMissionDialog == null)
		{
			m_sideMissionDialog = FindDialog<SideMissionDetailsDialog>();
		}
		Show(m_sideMissionDialog);
		m_sideMissionDialog.Init(location, callback);
	}

	public void ShowProtectionMissionDetails(GlobeLocationData location)
	{
		string time = NGUIUtils.GetNiceTimeHoursMinutes(location.GetProtectionMissionTime(), "00:00");
		if (location.IsPaydayReady())
		{
			ShowCharacter("Strategic Location " + location.GetLocationName() + " has funds to collect.", true, 0.0f);
		}
		else if (location.IsInfected())
		{
			ShowCharacter("Strategic Location " + location.GetLocationName() + ". Clear the infection, then keep it clean for " + time + " hours.", true, 0.0f);
		}
		else
		{
			ShowCharacter("Strategic Location " + location.GetLocationName() + ". Keep it uninfected for " + time + " hours.", true, 0.0f);
		}
	}

	public void ShowGroundReport(GlobeLocationData location)
	{
		string message = "Ground report from " + location.GetLocationName() + ": " + string.Format("{0:0}% of the people alive, infection {1:0}%.", location.GetCurrentPopulation() * 100.0f, location.GetInfectionLevel() * 100.0f);
		if (location.IsOutbreakWaiting())
		{
			message += " Our sources warn of a potential Outbreak.";
		}
		ShowCharacter(message, true, 0.0f);
	}

	/// <summary>
	/// Offers to fill the time acceleration bar; it is filled once the zomberries are paid.
	/// </summary>
	public void ShowFillSpeedUp()
	{
		ShowYesNo("Fill the time acceleration bar for " + ZomberryParams.Instance().m_fillAccelerationBarCost + " Zomberries?", "Yes", "No", new YesNoCallback(OnConfirmFillSpeedUp));
	}

	void OnConfirmFillSpeedUp(bool yes)
	{
		if (yes && GameCurrencyController.Instance().SpendZomberries(ZomberryParams.Instance().m_fillAccelerationBarCost, "Fill Acceleration Bar"))
		{
			TimeData.Instance().FillAccelerationBar();
		}
	}

	public void ShowConfirmQuitDialog()
	{
		ShowYesNo("Are you sure you want to quit?", "Yes", "No", new YesNoCallback(OnConfirmQuit));
	}

	void OnConfirmQuit(bool yes)
	{
		if (yes)
		{
			Application.Quit();
		}
	}
}
