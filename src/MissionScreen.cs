/*
 * Main globe screen. Each frame it checks for outbreaks, shows the outbreak button and selects the
 * music, and sets the title to the viewed outbreak's name while the camera is near it. It then
 * runs the timers that release primary and secondary narrative messages. The outbreak button steps
 * through outbreaking locations, spins the globe to each and stores its longitude and latitude for
 * the proximity test. Node and button handlers send selections to dialogs or push other screens
 * through the front-end state controller.
 */
using UnityEngine;

class MissionScreen : MonoBehaviour
{
	/// <summary>
	/// Replaced in Awake by a localised string when the build uses them; the title falls back to
	/// this whenever no outbreak is being viewed.
	/// </summary>
	string DEFAULT_TITLE = "MISSION CONTROL";

	GameObject m_researchAvailableState;
	GameObject m_outbreakButton;
	UILabel m_titleLabel;

	/// <summary>
	/// Index into the outbreaking locations; -1 makes the first button click step to 0.
	/// </summary>
	int m_currentViewedOutbreak = -1;
	GlobeLocationData m_currentOutbreakLocation;
	/// <summary>
	/// Globe longitude and latitude of the viewed outbreak, compared each frame against the globe
	/// controller's position.
	/// </summary>
	float m_currentOutbreakLong = -1f;
	float m_currentOutbreakLat = -1f;
	/// <summary>
	/// Last proximity result, so the title is rewritten only when it changes.
	/// </summary>
	bool m_cameraViewingOutbreak;
	
	/// <summary>
	/// Time.time values after which primary and secondary messages may appear; they are pushed
	/// forward while dialogs or outbreaks are active.
	/// </summary>
	float m_nextShowTime = -1000f;
	float m_nextSecondaryShowTime = -1000.0f; 


	void Awake()
	{
		if(BuildSettings.UseLocalisedStrings())
			DEFAULT_TITLE = Localization.instance.Get("TEXT_Mission_Control");

		m_outbreakButton = GameObjectUtils.FindChildGameObject(transform,"OutbreakButton");
		m_outbreakButton.SetActiveRecursively(false);
		m_researchAvailableState = GameObjectUtils.FindChildGameObject(transform,"ResearchAvailableState");
		m_titleLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "MissionLabel");
		
		// The first primary message may appear 5 seconds after Awake, the first secondary one
		// after 60.
		m_nextShowTime =  Time.time + 5.0f;
		m_nextSecondaryShowTime =  Time.time + 60.0f;
	}

	void OnTransitionToScreenStarted()
	{
		GlobeController.Instance().SetPlayerControlled();
		FrontEndStateController.Instance().SetSelectedHelicopter(null);
		
		
		// Make sure simulation time is running
		FETimeManager.Instance().enabled = true;
		
		m_titleLabel.text = DEFAULT_TITLE;
		
		// A secondary message waits at least 5 seconds after the screen is entered.
		m_nextSecondaryShowTime = Mathf.Max( m_nextSecondaryShowTime, Time.time + 5.0f);
		
		if( GameStateDataController.Instance().IsTutorial() )
		{
			m_researchAvailableState.SetActiveRecursively(false);
		}
		else
		{
			// The research indicator lights only when at least one equipment item is both
			// upgradable and affordable, and is always hidden in the tutorial.
			m_researchAvailableState.SetActiveRecursively( EquipmentDatabase.Instance().GetNumUpgradableAndAffordable() > 0 );
		}
	}

	void OnTransitionToScreenFinished()
	{
		// if the globe is busy spinning around. 
		// Force the transfer into the flat screens and clear to back button
		GlobeController.Instance().ShowGrid();
		FrontEndStateController.Instance().ClearScreenStack();
	}
	
	void OnTransitionAwayFromScreenStarted()
	{
	}

	void Update()
	{
		UpdateOutbreaks();
			
		UpdateMessaging();
	}

	void UpdateMessaging()
	{
		// While a dialog is open both timers are pushed forward each frame, so messages wait 3 and
		// 25 seconds after it closes.
		if( DialogManager.Instance().IsShowing() )
		{
			m_nextShowTime = Time.time + 3.0f;
			m_nextSecondaryShowTime = Time.time + 25.0f;
		}
		
		OutbreakDataController outbreakController = OutbreakDataController.Instance();
		// During an outbreak no messages are shown, and primary ones stay held until 3 seconds
		// after it ends.
		if( outbreakController.IsOutbreakInProgress() )
		{	
			m_nextShowTime = Time.time + 3.0f;
			return;
		}
		
		
		// Doing missions?
		float hoursLeft = MathUtils.SecondsToHours(TimeData.Instance().GetTimeRemaining());
		// With less than a quarter hour of simulated time remaining, no messages are shown.
		if( hoursLeft < 0.25f )
			return;
		
		FENarrativeDirector narrativeManager = FENarrativeDirector.Instance();
		
		// display any mission related messages
		if( Time.time > m_nextShowTime && !CheckSoldierIAPReminder() )
		{
			narrativeManager.ShowPrimaryMessage();
		}
		
		// if we showed a dialog we don't want to also show the tutorial
		if( DialogManager.Instance().IsShowing() )
			return;
			
		//display tutorial messages
		if( Time.time > m_nextSecondaryShowTime )
		{
			narrativeManager.ShowSecondaryMessage();
		}
	}
	
	bool CheckSoldierIAPReminder()
	{
		// The reminder appears at most once, when exactly one mission has failed; the flag is set
		// before the dialog so it cannot repeat.
		if( !PettyData.Instance().m_shownEliteSolderIAPReminder && InGameProgressionData.Instance().GetNumMissionsFailed() == 1  )
		{
			PettyData.Instance().m_shownEliteSolderIAPReminder = true;
			
			if(BuildSettings.UseLocalisedStrings())
				DialogManager.Instance().ShowCharacter(Localization.instance.Get("TEXT_Extra_Support"),true,0f);
			else
				DialogManager.Instance().ShowCharacter("If you need extra support, you can hire an Elite Soldier by pressing the purchase button in the top right corner.",true,0f);
			return true;
		}		
		return false;
	}


	void UpdateOutbreaks()
	{
		OutbreakDataController outbreakController = OutbreakDataController.Instance();
		
		// Check if any outbreaks going on. If so, activate the outbreak button and activate the final place
		if( outbreakController.IsOutbreakInProgress() )
		{
			// enable the outbreak button
			if( !m_outbreakButton.active)
			{
				m_outbreakButton.SetActiveRecursively(true);
			}
	
			// if we are currently set to view an outbreak location, check if the globe controller is near the spot
			if( m_currentOutbreakLocation!=null)
			{
				bool viewing = false;
				GlobeController globeController = GlobeController.Instance();
				// DeltaAngle wraps the difference into -180..180, so 355 and 5 degrees are 10
				// apart; both axes must be within 15 degrees to count as viewing.
				float diffLong = Mathf.DeltaAngle(m_currentOutbreakLong,globeController.GetLong());
				if( Mathf.Abs(diffLong) < 15.0f )
				{
					float diffLat = Mathf.DeltaAngle(m_currentOutbreakLat,globeController.GetLat());
					if( Mathf.Abs(diffLat) < 15.0f )
					{
						viewing = true;
					}
				}
				
				// The title is changed only on a transition between viewing and not viewing.
				if( m_cameraViewingOutbreak != viewing )
				{
					m_cameraViewingOutbreak = viewing;
					
					// swap between title texts for viewing outbreak or a general message
					if( m_cameraViewingOutbreak )
					{
						m_titleLabel.text = m_currentOutbreakLocation.GetLocationName();
					}
					else
					{
						m_titleLabel.text = DEFAULT_TITLE;
					}
				}			
			}
			else
			{
				// An outbreak is running but none has been selected through the button yet, so the
				// title is held at the default.
				m_currentViewedOutbreak = -1;
				m_cameraViewingOutbreak = false;
				m_titleLabel.text = DEFAULT_TITLE;
			}
		}
		else if( m_outbreakButton.active)
		{
			// Disable the outbreak button
			m_outbreakButton.SetActiveRecursively(false);
			m_currentViewedOutbreak = -1;
			m_currentOutbreakLong = -1f;
			m_currentOutbreakLat = -1f;
			m_cameraViewingOutbreak = false;
			m_currentOutbreakLocation = null;
			m_titleLabel.text = DEFAULT_TITLE;
		}
	
		// The music manager is told every frame which mode applies.
		if( outbreakController.IsOutbreakInProgress() )
		{
			MusicManager.Instance().OnViewingOutbreak();
		}
		else
		{
			MusicManager.Instance().OnResourceManaging();
		}
	}
	
	void OnOutbreakButtonClicked()
	{
		
		OutbreakDataController outbreakController = OutbreakDataController.Instance();
		
		// Wraps to 0 past the last outbreaking location, so repeated clicks cycle through all of
		// them.
		m_currentViewedOutbreak++;
		if( m_currentViewedOutbreak >= outbreakController.GetNumOutbreakingLocations() )
			m_currentViewedOutbreak = 0;
			
		m_currentOutbreakLocation = outbreakController.GetOutbreakingLocation(m_currentViewedOutbreak);
		
		// Store off the local globe coords.
		Globe.Instance().GetLongLat(m_currentOutbreakLocation.GetCoords(),out m_currentOutbreakLong, out m_currentOutbreakLat);
		
		GlobeController.Instance().AutoSpinToLocation(m_currentOutbreakLocation.GetCoords(),0.75f);		
	}
	
	
	void OnLeaderboardsClicked()
	{
		FrontEndStateController.Instance().PushScreen("LeaderboardScreen");
	}
	
	void OnEquipmentClicked()
	{
		FrontEndStateController.Instance().PushScreen("ResearchTreeScreen");
	}
	
	/// <summary>
	/// When the node's helicopter has already arrived, this opens the outpost control screen and
	/// returns true, and the calling node handler skips its own dialog.
	/// </summary>
	bool CheckHelicipterAtLocationNode(GlobeLocationData locationData)
	{
		// Is there a helicopter here waiting for instruction?
		if( locationData.IsHelicopterOnRoute() )
		{
			HelicopterData helicopter = HelicopterDataController.Instance().GetHelicopter(locationData.GetHelicopterID());
			if( helicopter.IsAtLocation() )
			{
				OnHelicopterSelected(helicopter);
				
				return true;
			}
		}
		
		return false;
	}
	
	void OnSideMissionNodeSelected( GlobeLocationData locationData )
	{
		if( CheckHelicipterAtLocationNode(locationData) )
			return;
		
		DialogManager.Instance().ShowSideMissionBrief(locationData, null);
	}
	
	void OnProtectedNodeSelected( GlobeLocationData locationData )
	{
		if( CheckHelicipterAtLocationNode(locationData) )
			return;
			
		DialogManager.Instance().ShowProtectionMissionDetails(locationData);
	}
	
	void OnInfectedNodeSelected( GlobeLocationData locationData )
	{
		if( CheckHelicipterAtLocationNode(locationData) )
			return;
	
		// Infected protection-mission nodes show the protection details; other infected nodes show
		// the ground report.
		if( locationData.IsProtectionMission() )
		{
			DialogManager.Instance().ShowProtectionMissionDetails(locationData);
		}
		else
		{
			DialogManager.Instance().ShowGroundReport(locationData);
		}
	}
	
	void OnLocationNodeSelected( GlobeLocationData locationData )
	{
		// Descide what screens to bring up. Is it an Outpost, or Hospital or Infected area etc.
		// show the briefing and let the user decide.
		
		if( locationData.IsOutbreakWaiting() )
		{
			DialogManager.Instance().ShowGroundReport(locationData);
			return;
		}
		
		if( !locationData.IsInfected() )
		{
			DialogManager.Instance().ShowGroundReport(locationData);
			return;
		}
	}
	
	void OnHelicopterSelected( HelicopterData helicopterData )
	{
		// The helicopter's outpost becomes the selected location, so the control screen opens for
		// that outpost.
		FrontEndStateController.Instance().SetSelectedLocation( helicopterData.GetOutpostLocationID() );
		FrontEndStateController.Instance().PushScreen("OutPostControlScreen");
	}
	
	void OnOutpostNodeSelected( GlobeLocationData locationData )
	{
		GlobeTowerLocationData towerLocationData = locationData.GetComponent<GlobeTowerLocationData>();
		GlobeOutPostTowerData outpostData = towerLocationData.GetTower().GetComponent<GlobeOutPostTowerData>();
		
		// An outpost with no helicopter goes to helicopter selection with location and tower
		// preselected; otherwise it opens the outpost control screen directly.
		if( outpostData.GetHelicopter()==null)
		{
			FrontEndStateController.Instance().SetSelectedHelicopter(null);	
			FrontEndStateController.Instance().SetSelectedLocation(locationData.GetID());
			FrontEndStateController.Instance().SetSelectedTower(outpostData.GetComponent<GlobeTowerData>());
			FrontEndStateController.Instance().PushScreen("HelicopterSelectScreen");
		}
		else
		{
			FrontEndStateController.Instance().SetSelectedLocation(locationData.GetID());
			FrontEndStateController.Instance().PushScreen("OutPostControlScreen");
		}
	}
	
	void OnDamagedTowerSelected( GlobeTowerData towerData )
	{
		if(BuildSettings.UseLocalisedStrings())
			DialogManager.Instance().ShowCharacter(Localization.instance.Get("TEXT_Tower_Damaged"),true,0f);
		else			
		    DialogManager.Instance().ShowCharacter("This tower is damaged. We need to get a squad there to fix it",true,0f);
	}
	
	void OnRosterClicked()
	{
		FrontEndStateController.Instance().PushScreen("RosterScreen");
	}
	
	void ConfimDemolishTurret(bool confirm)
	{
		// Confirmation callback; on confirm it removes the tower at the location currently
		// selected in the front-end state.
		if( confirm )
		{
			TowerLocationDataController.Instance().RemoveTower( FrontEndStateController.Instance().GetSelectedLocation() );
		}
	}
}
