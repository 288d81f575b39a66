using System.Collections.Generic;
using UnityEngine;
using System.Collections;

// Reports important stuff that's happening throughout the game
internal class BattleLogWidget : MonoBehaviour
{
	//
	// Fields
	//

	private static BattleLogWidget g_instance = null;

	// State
	List<GlobeLocationData> m_locations;
	/// <summary>
	/// Index of the next soldier to check; it isn't wrapped, so each soldier is reported at most
	/// once until reset.
	/// </summary>
	int m_soldierRR = 0;
	float m_timeToCheckSoldier = 0.0f;
	int m_locationRR = 0;
	bool m_isEnabled = true;
	/// <summary>
	/// Set far in the past so the first check isn't delayed by the 5 s reading hold.
	/// </summary>
	float m_lastShowMessageTime = -1000;

	// References to child components/widgets

	private UILabelTicker m_battleLogTicker;
	private UILabel m_timeLabel;
	private GameObject m_gotoButton;
	CharacterDialog m_characterDialog;
	GlobeLocationData m_gotoLocation;
	SoldierData m_gotoSoldier;
	HelicopterData m_gotoHelicopter;
	bool m_isShowingButtons;

	// Reporting Flags
	List<GlobeLocationData> m_infectionCloseReported = new List<GlobeLocationData>(16);
	List<GlobeLocationData> m_civiliansEvacuatingReported = new List<GlobeLocationData>(16);
	List<GlobeLocationData> m_civiliansKilledReported = new List<GlobeLocationData>(16);

	//
	// API Methods
	//

	public static BattleLogWidget Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		m_battleLogTicker = GameObjectUtils.GetChildComponent<UILabelTicker>(transform, "BattleLogLabel");
		m_timeLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "TimeLabel");
		m_gotoButton = GameObjectUtils.FindChildGameObject(transform, "ButtonView");
		m_characterDialog = gameObject.GetComponentInChildren<CharacterDialog>();
		// The dialog starts hidden and only appears through ShowSmallCharacter.
		m_characterDialog.gameObject.SetActiveRecursively(false);
		g_instance = this;
	}

	void OnDestroy()
	{
		g_instance = null;
	}

	void OnTransitionToScreenStarted()
	{
		HideTicker();
		m_characterDialog.gameObject.SetActiveRecursively(false);

		if (m_isEnabled)
		{
			m_locations = GlobeDataController.Instance().GetLocations();
			// The location list is captured once per transition and the loop restarted. Disable()
			// stops later transitions from restarting it.
			StopAllCoroutines();
			StartCoroutine(RoundRobinUpdate());
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void Disable()
	{
		StopAllCoroutines();
		m_isEnabled = false;
	}

	void OnShowClicked()
	{
		// Toggles the buttons panel by playing the same clip forward or backward.
		AnimationState state = animation["FE_BattleLogButtons"];
		if (m_isShowingButtons)
		{
			state.speed = -1;
		}
		else
		{
			state.speed = 1;
		}

		// Unity doens't work with this version of the animation system so do it ourselves
		if (!animation.isPlaying)
		{
			// When not playing, the clip time is reset to the start for the playback direction, so
			// reversing begins at the end.
			if (state.speed < 0)
			{
				state.time = state.length;
			}
			else
			{
				state.time = 0.0f;
			}
		}

		m_isShowingButtons = !m_isShowingButtons;
		animation.Play("FE_BattleLogButtons");
	}

	//
	// Private Methods
	//

	IEnumerator RoundRobinUpdate()
	{
		// 50 location checks, one per frame, then one soldier check.
		int locationTurn = 0;		// How long until we'll check the locations

		while (m_isEnabled)
		{
			// Do this once per frame so that we don't have to go to the pain of checking the time for the next step. Small amounts and smeared across frames
			yield return 0;

			// Pick either a location or soldier to check
			if (locationTurn < 50)
			{
				CheckLocation();
				locationTurn++;
			}
			else
			{
				CheckSoldiers();
                locationTurn = 0;
			}

			// Once we have show a message we want to give the user plenty of time to read it
			while(Time.time - m_lastShowMessageTime < 5.0f)
			{
				yield return 0;
			}

			HideTicker();
		}
	}

	// Returns true if it reports a soldier
	bool CheckSoldiers()
	{
		// Once every soldier has been checked, m_timeToCheckSoldier is MaxValue, so soldiers are
		// never checked again.
		if (Time.time < m_timeToCheckSoldier)
		{
			return false;
		}

		List<SoldierData> soldiers = SoldierRoster.Instance().m_soldiers;
		if (m_soldierRR >= soldiers.Count)
		{
			m_timeToCheckSoldier = float.MaxValue;
			return false;
		}

		SoldierData soldier = soldiers[m_soldierRR];
		m_soldierRR++;

		//	Report on soldiers who feel like reporting
		if (soldier.HasAvailableUpgrade())
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				ShowTickerText(string.Format(Localization.instance.Get("TEXT_Soldier_To_Train"), soldier.GetName()), soldier);
			}
			else
			{
				ShowTickerText(soldier.GetName() + " is available to train.", soldier);
			}

			return true;
		}

		// Health below 0.3 of a soldier on a mission points the goto button at the soldier's
		// helicopter.
		if (soldier.GetHealth() < 0.3f && soldier.IsOnMission())
		{
			HelicopterData helicopter = HelicopterDataController.Instance().GetHelicopter(soldier.GetHelicopterID());
		
		
			if(BuildSettings.UseLocalisedStrings())
			{
				ShowTickerText(string.Format(Localization.instance.Get("TEXT_Soldier_Seriously_Injured"), soldier.GetName()), helicopter);
			}
			else
			{
				ShowTickerText(soldier.GetName() + " is seriously injured. Medication is available at base.", helicopter);
			}
			return true;
		}

		return false;
	}

	// Returns true if it needs to print something out
	bool CheckLocation()
	{
		// Incremented before use, so index 0 is first checked after wrapping. An empty list would
		// throw here.
		m_locationRR++;
		if (m_locationRR >= m_locations.Count)
		{
			m_locationRR = 0;
		}

		// Pick out just one of the locations
		GlobeLocationData entry = m_locations[m_locationRR];

		// This one is hitting the city hard
		if (entry.GetInfectionLevel() > 0.01f && entry.GetCurrentPopulation() > 0.2f)
		{
			if (!m_civiliansKilledReported.Contains(entry))
			{
				m_civiliansKilledReported.Add(entry);
				if(BuildSettings.UseLocalisedStrings())
				{
					ShowTickerText(string.Format(Localization.instance.Get("TEXT_People_Being_Killed"), entry.GetLocationName()), entry);
				}
				else
				{
					ShowTickerText("The people of " + entry.GetLocationName() + " are being killed...", entry);
				}
				return true;
			}
		}
		else
		{
			// Removed when the condition clears, so a later attack on the same city is reported
			// again.
			m_civiliansKilledReported.Remove(entry);
		}

		// This one is setting up for an evac
		if (entry.IsEvacuating() && entry.GetCurrentPopulation() > 0.2f && !entry.IsInfected())
		{
			// This one is fully surrounded by infected. We don't need to have reported it being evacuating earlier
			if (entry.GetNumInfectedNeighbours() == entry.GetNumLinks())
			{
				if (!m_civiliansEvacuatingReported.Contains(entry))
					m_civiliansEvacuatingReported.Add(entry);
				if(BuildSettings.UseLocalisedStrings())
				{
					ShowTickerText(string.Format(Localization.instance.Get("TEXT_People_Trapped"), entry.GetLocationName()), entry);
				}
				else
				{
					ShowTickerText("The people of " + entry.GetLocationName() + " are trapped!", entry);
				}
				return true;
			}

			if (!m_civiliansEvacuatingReported.Contains(entry))
			{
				m_civiliansEvacuatingReported.Add(entry);
				if(BuildSettings.UseLocalisedStrings())
				{
					ShowTickerText(string.Format(Localization.instance.Get("TEXT_City_Evacuating"), entry.GetLocationName()), entry);
				}
				else
				{
					ShowTickerText(entry.GetLocationName() + " is evacuating...", entry);
				}
				return true;
			}
		}
		else
		{
			m_civiliansEvacuatingReported.Remove(entry);
		}

		// This one is about to get hit
		if (!entry.IsInfected())
		{
			if (entry.IsProtectionMission() || entry.IsOutbreakWaiting())
			{
				// Above 0.7 incoming infection counts as close; the entry is removed once it drops
				// to 0.7 or below, re-arming the report.
				bool isInfectedClose = (entry.GetMaxIncomingLinkInfection() > 0.7f);
				if (!m_infectionCloseReported.Contains(entry))
				{
					if (isInfectedClose)
					{
						m_infectionCloseReported.Add(entry);
						if(BuildSettings.UseLocalisedStrings())
						{
							ShowTickerText(string.Format(Localization.instance.Get("TEXT_City_Infection_Close"), entry.GetLocationName()), entry);
						}
						else
						{
							ShowTickerText("The infection is getting close to  " + entry.GetLocationName() + ".", entry);
						}
						return true;
					}
				}
				else
				{
					if (!isInfectedClose)
					{
						m_infectionCloseReported.Remove(entry);
					}
				}
			}
		}

		// The payday report has no flag and repeats on each visit while a payday is ready.
		if (!entry.IsInfected() && entry.IsProtectionMission() && entry.IsPaydayReady())
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				ShowTickerText(string.Format(Localization.instance.Get("TEXT_City_Funds_To_Collect"), entry.GetLocationName()), entry);
			}
			else
			{
				ShowTickerText(entry.GetLocationName() + " has funds to collect.", entry);
			}
			return true;
		}

		return false;
	}

	void ShowTickerText(string text)
	{
		System.DateTime time = System.DateTime.Now;
		m_timeLabel.text = string.Format("{0:00}:{1:00}", time.Hour, time.Minute);
		m_battleLogTicker.SetText(text);

		// Goto targets are cleared; the public overloads set exactly one after this call.
		m_gotoLocation = null;
		m_gotoSoldier = null;
		m_gotoHelicopter = null;
		m_lastShowMessageTime = Time.time;
		m_gotoButton.SetActiveRecursively(true);
	}

	public void ShowTickerText(string text, GlobeLocationData location)
	{
		ShowTickerText(text);
		m_gotoLocation = location;
	}

	public void ShowTickerText(string text, SoldierData soldier)
	{
		ShowTickerText(text);
		m_gotoSoldier = soldier;
	}

	public void ShowTickerText(string text, HelicopterData helicopter)
	{
		ShowTickerText(text);
		m_gotoHelicopter = helicopter;
	}

	void HideTicker()
	{
		m_battleLogTicker.SetText(string.Empty);
		m_timeLabel.text = string.Empty;
		m_gotoLocation = null;
		m_gotoSoldier = null;
		m_gotoHelicopter = null;
		m_gotoButton.SetActiveRecursively(false);
	}

	//
	// Button Event Handlers
	//

	void OnGotoClicked()
	{
		// Order of precedence is location, then soldier, then helicopter; only one is set per
		// message.
		if (m_gotoLocation != null)
		{
			GlobeController.Instance().SetTarget(m_gotoLocation.GetCoords(), 0.1f);
		}
		else if (m_gotoSoldier != null)
		{
            FrontEndStateController.Instance().SetSelectedSoldier(m_gotoSoldier);
			FrontEndStateController.Instance().PushScreen("SoldierTrainingScreen");
		}
		else if (m_gotoHelicopter != null)
		{
			GlobeController.Instance().SetTarget(m_gotoHelicopter.GetCurrentCoords(), 0.1f);
		}
		else
		{
			Debug.LogError("No goto object set");
		}
	}

	//
	// Animation Control
	//


	public void ShowSmallCharacter(string message, bool tickerText = true, float autoContinueAfterTime = 0.0f)
	{
		// Ignored when the widget is inactive or disabled; the shown time also pauses the ticker
		// for 5 s.
		if (gameObject.active && m_isEnabled) // only if it's on the screen
		{
			m_characterDialog.gameObject.SetActiveRecursively(true);
			m_characterDialog.Init(message, tickerText, autoContinueAfterTime, string.Empty, null);
			m_lastShowMessageTime = Time.time;
		}
	}

	public void ShowSmallCharacterGoto(string message, string gotoText, ContinueCallback callback,  bool tickerText = true, float autoContinueAfterTime = 0.0f)
	{
		if (gameObject.active && m_isEnabled) // only if it's on the screen
		{
			m_characterDialog.gameObject.SetActiveRecursively(true);
			m_characterDialog.Init(message, tickerText, autoContinueAfterTime, gotoText, callback);
			m_lastShowMessageTime = Time.time;
		}
	}			

	public void CloseAll()
	{
		m_characterDialog.gameObject.SetActiveRecursively(false);
	}
}
