/*
 * Runs a two-step location screen: first a leaderboard location, then a campaign location, each
 * either found through LocationController, missing or replaced by a fallback, or still being
 * searched for. Each SetState method records the state, stores the result in PlayerLocationData,
 * sets the labels, picks which buttons are visible and stops any running coroutine. The searching
 * states start UpdateSearching, which polls LocationController until it leaves INITIALISING and
 * then moves to the matching real or fake state. Button handlers read m_state to choose the next
 * state, and continuing from a campaign state leaves the screen for the tutorial or stage select.
 */
using UnityEngine;
using System.Collections;

internal class LocationSearchScreen : MonoBehaviour
{
	//
	// Subclasses
	// 

	[System.Serializable]
	public class GlobeStartLocation
	{
		/// <summary>
		/// Latitude and longitude in degrees; SetStateCampaignFake passes m_long before m_lat to
		/// SetCampaignLocation, together with m_locationName.
		/// </summary>
		public float m_lat = 50.824f;
		public float m_long = -0.137f;
		public string m_locationName = "Brighton";	// For leaderboards
		/// <summary>
		/// Only the location ticker shows this name; the stored location and the message text use
		/// m_locationName.
		/// </summary>
		public string m_funName = "PrineTia Office";	// For leaderboards
	}

	//
	// State
	// 

	enum eState
	{
		/// <summary>
		/// Initial value until the first transition; Refresh and Cancel ignore it, and only the
		/// final else of OnContinueClicked would act on it.
		/// </summary>
		INVALID,
		/// <summary>
		/// REAL states hold a located position, FAKE states a missing or fallback one, and
		/// SEARCHING states wait on UpdateSearching; the LEADERBOARD states come first in the
		/// screen flow and the CAMPAIGN states second.
		/// </summary>
		LEADERBOARD_LOCATION_REAL,
		LEADERBOARD_LOCATION_FAKE,
		LEADERBOARD_SEARCHING,
		CAMPAIGN_LOCATION_REAL,
		CAMPAIGN_LOCATION_FAKE,
		CAMPAIGN_SEARCHING
	};

	//
	// Fields
	//

	public GlobeStartLocation[] m_fallbackLocations = new GlobeStartLocation[1];
	/// <summary>
	/// Index into m_fallbackLocations chosen by the most recent SetStateCampaignFake call.
	/// </summary>
	private int m_fakeLocationIndex = 0;

	// Cached references to model objects
	
	private LocationController m_locationController = LocationController.Instance();
	
	// References to child components/widgets
	private UILabel m_stateTextLabel;
	private UILabel m_messageLabel;
	private UILabelTicker m_currentLocationLabel;
	private GameObject m_cancelButton;
	private GameObject m_continueButton;
	private GameObject m_cautionContinueButton;
	private GameObject m_refreshButton;
	private GameObject m_randomButton;
	private GameObject m_spinner;

	eState m_state = eState.INVALID;

	//
	// API Methods
	//
	
	void Awake()
	{
		// These lookups depend on child objects carrying exactly these names.
		m_stateTextLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "StateTextLabel");
		m_messageLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "MessageLabel");
		m_currentLocationLabel = GameObjectUtils.GetChildComponent<UILabelTicker>(transform, "CurrentLocationLabel");
		m_cancelButton = GameObjectUtils.FindChildGameObject(transform, "CancelButton");
		m_continueButton = GameObjectUtils.FindChildGameObject(transform, "ContinueButton");
		m_cautionContinueButton = GameObjectUtils.FindChildGameObject(transform, "CautionContinueButton");
		m_refreshButton = GameObjectUtils.FindChildGameObject(transform, "RefreshButton");
		m_randomButton = GameObjectUtils.FindChildGameObject(transform, "RandomButton");
		m_spinner = GameObjectUtils.FindChildGameObject(transform, "Spinner");
		
		m_locationController = LocationController.Instance();
	}
	
	void OnTransitionToScreenStarted()
	{
		// Setting traget doesn't work until after we've transitioned to the screen, so do it now
		GlobeController.Instance().AutoSpin();

		// A location already obtained skips the search and shows the result at once.
		if (m_locationController.GetStatus() == LocationController.eStatus.SUCCESSFULL)
		{
			SetStateLeaderboardReal();
		}
		else
		{
			m_locationController.RefreshLocation();						// Ask for a new update
			SetStateLeaderboardSearching();								// User gets to see us searching
		}
	}
	
	//
	// Private Methods
	//

	private void SetStateLeaderboardReal()
	{
		// The locality name is looked up from the current coordinates; SetLeaderboardLocation
		// takes longitude before latitude.
		string locationName = LocaleAndroid.GetLocality(m_locationController.GetLatitude(), m_locationController.GetLongitude());
		PlayerLocationData.Instance().SetLeaderboardLocation(m_locationController.GetLongitude(), m_locationController.GetLatitude(), locationName);
		
		
		if(BuildSettings.UseLocalisedStrings())
		{
			m_stateTextLabel.text = Localization.instance.Get("TEXT_Leaderboard_Location");
		}
		else
		{
			m_stateTextLabel.text = "LEADERBOARD LOCATION";
		}

		m_state = eState.LEADERBOARD_LOCATION_REAL;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_messageLabel.text = string.Format(Localization.instance.Get("TEXT_Scores_Posted_In"), locationName);
		}
		else
		{
			m_messageLabel.text = "Your scores will be posted in " + locationName;
		}
		
		// Sixty characters per second types the result out quickly; the searching states use
		// twenty.
		m_currentLocationLabel.m_charsPerSecond = 60;
		m_currentLocationLabel.SetText(locationName);

		m_cancelButton.SetActiveRecursively(false);
		m_continueButton.SetActiveRecursively(true);
		m_cautionContinueButton.SetActiveRecursively(false);
		m_refreshButton.SetActiveRecursively(true);
		// The Random button is only offered in the campaign states.
		m_randomButton.SetActiveRecursively(false);
		m_spinner.SetActiveRecursively(false);
		
		// Stops any UpdateSearching still running so it cannot move the screen out of this state
		// later.
		StopAllCoroutines();
	}
	
	private void SetStateLeaderboardFake()
	{
		// The leaderboard location is marked invalid, and the caution-styled continue button
		// replaces the normal one.
		PlayerLocationData.Instance().SetLeaderboardLocationInvalid();

		if(BuildSettings.UseLocalisedStrings())
		{
			m_stateTextLabel.text = Localization.instance.Get("TEXT_Leaderboard_Location");
		}
		else
		{
			m_stateTextLabel.text = "LEADERBOARD LOCATION";
		}

		m_state = eState.LEADERBOARD_LOCATION_FAKE;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_messageLabel.text = Localization.instance.Get("TEXT_Scores_No_GPS");
		}
		else
		{
			m_messageLabel.text = "We failed to find your GPS location. If you turn on GPS, we can tailor your experience to your location and allow you to set scores on the Leaderboards.";
		}
		
		m_currentLocationLabel.m_charsPerSecond = 60;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_currentLocationLabel.SetText(Localization.instance.Get("TEXT_Location_Not_Found"));
		}
		else
		{
			m_currentLocationLabel.SetText("NO LOCATION FOUND");
		}
		
		m_cancelButton.SetActiveRecursively(false);
		m_continueButton.SetActiveRecursively(false);
		m_cautionContinueButton.SetActiveRecursively(true);
		m_refreshButton.SetActiveRecursively(true);
		m_randomButton.SetActiveRecursively(false);
		m_spinner.SetActiveRecursively(false);

		StopAllCoroutines();
	}
	
	private void SetStateLeaderboardSearching()
	{
		// Invalidated at the start of the search, so the previous leaderboard location is not kept
		// while a new one is awaited.
		PlayerLocationData.Instance().SetLeaderboardLocationInvalid();

		m_state = eState.LEADERBOARD_SEARCHING;
		// A fresh location request is made each time a search state is entered, including from
		// Refresh.
		m_locationController.RefreshLocation();							// After a failed location probably want to try again					
		if(BuildSettings.UseLocalisedStrings())
		{
			m_messageLabel.text = Localization.instance.Get("TEXT_Scores_Searching_GPS");
		}
		else
		{
			m_messageLabel.text = "We are using your GPS to find you a Leaderboard location to compete in.";
		}
		
		m_currentLocationLabel.m_charsPerSecond = 20;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_currentLocationLabel.SetText(Localization.instance.Get("TEXT_Location_Searching"));
		}
		else
		{
			m_currentLocationLabel.SetText("Searching...");			
		}

		m_cancelButton.SetActiveRecursively(true);
		m_continueButton.SetActiveRecursively(false);
		m_cautionContinueButton.SetActiveRecursively(false);
		m_refreshButton.SetActiveRecursively(false);
		m_randomButton.SetActiveRecursively(false);
		// The spinner is turned off here and turned on as the first step of UpdateSearching.
		m_spinner.SetActiveRecursively(false);

		// Restarting after StopAllCoroutines means only one search poll runs at a time.
		StopAllCoroutines();		// Must stop the coroutine for "SEARCHING" because it might be still be running when you press cancel and other coroutines start
		StartCoroutine(UpdateSearching());
	}

	private void SetStateCampaignReal()
	{
		string locationName = LocaleAndroid.GetLocality(m_locationController.GetLatitude(), m_locationController.GetLongitude());
		PlayerLocationData.Instance().SetCampaignLocation(m_locationController.GetLongitude(), m_locationController.GetLatitude(), locationName);

		if(BuildSettings.UseLocalisedStrings())
		{
			m_stateTextLabel.text = Localization.instance.Get("TEXT_Campaign_Location");
		}
		else
		{
			m_stateTextLabel.text = "CAMPAIGN LOCATION";
		}
		
		m_state = eState.CAMPAIGN_LOCATION_REAL;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_messageLabel.text = string.Format(Localization.instance.Get("TEXT_Experience_Around"), locationName);
		}
		else
		{
			m_messageLabel.text = "Your experience will be tailored around " + locationName;
		}
		
		m_currentLocationLabel.m_charsPerSecond = 60;
		m_currentLocationLabel.SetText(locationName);
		
		m_cancelButton.SetActiveRecursively(false);
		m_continueButton.SetActiveRecursively(true);
		m_cautionContinueButton.SetActiveRecursively(false);
		m_refreshButton.SetActiveRecursively(true);
		m_randomButton.SetActiveRecursively(true);
		m_spinner.SetActiveRecursively(false);
		
		StopAllCoroutines();
	}
	
	private void SetStateCampaignFake(bool userCancelled)
	{
		// Random.Range with integer arguments excludes the upper bound, so the index runs from 0
		// to Length - 1; with the default one-element array it is always 0.
		m_fakeLocationIndex = Random.Range(0, m_fallbackLocations.Length);
		PlayerLocationData.Instance().SetCampaignLocation(m_fallbackLocations[m_fakeLocationIndex].m_long, m_fallbackLocations[m_fakeLocationIndex].m_lat, m_fallbackLocations[m_fakeLocationIndex].m_locationName);

		if(BuildSettings.UseLocalisedStrings())
		{
			m_stateTextLabel.text = Localization.instance.Get("TEXT_Campaign_Location");
		}
		else
		{
			m_stateTextLabel.text = "CAMPAIGN LOCATION";
		}
		
		m_state = eState.CAMPAIGN_LOCATION_FAKE;
		// True (from Cancel or Random) names the fallback place; false (from a failed search or
		// continuing from the fake leaderboard state) explains that the location could not be
		// found.
		if (userCancelled)
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				m_messageLabel.text = string.Format(Localization.instance.Get("TEXT_Experience_Around"), m_fallbackLocations[m_fakeLocationIndex].m_locationName);
			}
			else
			{
				m_messageLabel.text = "Your experience will be tailored around " + m_fallbackLocations[m_fakeLocationIndex].m_locationName;		
			}
		}
		else
		{
			if(BuildSettings.UseLocalisedStrings())
			{
				m_messageLabel.text = Localization.instance.Get("TEXT_Experience_No_GPS");
			}
			else
			{
				m_messageLabel.text = "We failed to find your GPS location. If you turn on GPS, we can tailor your experience to your location.";
			}
		}
		
		m_currentLocationLabel.m_charsPerSecond = 60;
		m_currentLocationLabel.SetText(m_fallbackLocations[m_fakeLocationIndex].m_funName);
		
		m_cancelButton.SetActiveRecursively(false);
		m_continueButton.SetActiveRecursively(true);
		m_cautionContinueButton.SetActiveRecursively(false);
		m_refreshButton.SetActiveRecursively(true);
		m_randomButton.SetActiveRecursively(true);
		m_spinner.SetActiveRecursively(false);
		
		StopAllCoroutines();
	}
	
	private void SetStateCampaignSearching()
	{
		// Unlike the leaderboard search, the stored campaign location is left unchanged while
		// searching.
		m_state = eState.CAMPAIGN_SEARCHING;
		m_locationController.RefreshLocation();							// After a failed location probably want to try again					
		if(BuildSettings.UseLocalisedStrings())
		{
			m_messageLabel.text = Localization.instance.Get("TEXT_Experience_Searching_GPS");
		}
		else
		{
			m_messageLabel.text = "We are using your GPS to find your location to tailor your experience around.";
		}
		
		m_currentLocationLabel.m_charsPerSecond = 20;
		if(BuildSettings.UseLocalisedStrings())
		{
			m_currentLocationLabel.SetText(Localization.instance.Get("TEXT_Location_Searching"));
		}
		else
		{
			m_currentLocationLabel.SetText("Searching...");
		}		
		
		m_cancelButton.SetActiveRecursively(true);
		m_continueButton.SetActiveRecursively(false);
		m_cautionContinueButton.SetActiveRecursively(false);
		m_refreshButton.SetActiveRecursively(false);
		m_randomButton.SetActiveRecursively(false);
		m_spinner.SetActiveRecursively(false);
		
		StopAllCoroutines();		// Must stop the coroutine for "SEARCHING" because it might be still be running when you press cancel and other coroutines start
		StartCoroutine(UpdateSearching());
	}

	private System.Collections.IEnumerator UpdateSearching()
	{
		m_spinner.SetActiveRecursively(true);

		//	Refesh the "..." at the end of the text after a few seconds
		float refreshTextTime = Time.time + 7.0f;
		// Every seven seconds, once the ticker has finished typing, the searching text is set
		// again so that it types out once more.
		while(m_locationController.GetStatus() == LocationController.eStatus.INITIALISING)
		{
			if(m_currentLocationLabel.AllTextDisplayed()
			&& Time.time > refreshTextTime)
			{
				if(BuildSettings.UseLocalisedStrings())
				{
					m_currentLocationLabel.SetText(Localization.instance.Get("TEXT_Location_Searching"));
				}
				else
				{
					m_currentLocationLabel.SetText("Searching...");
				}
				
				refreshTextTime = Time.time + 7.0f;
			}
			
			yield return 0;
		}

		// m_state decides which pair of states to enter, so one coroutine serves both searches; a
		// status other than SUCCESSFULL or FAILED ends the coroutine with the screen still in its
		// searching state.
		if(m_state == eState.LEADERBOARD_SEARCHING)
		{
			if(m_locationController.GetStatus() == LocationController.eStatus.SUCCESSFULL)
			{
				SetStateLeaderboardReal();
				yield break;
			}
			else if(m_locationController.GetStatus() == LocationController.eStatus.FAILED)
			{
				SetStateLeaderboardFake();
				yield break;
			}
		}

		if(m_state == eState.CAMPAIGN_SEARCHING)
		{
			if(m_locationController.GetStatus() == LocationController.eStatus.SUCCESSFULL)
			{
				SetStateCampaignReal();
				yield break;
			}
			else if(m_locationController.GetStatus() == LocationController.eStatus.FAILED)
			{
				SetStateCampaignFake(false);
				yield break;
			}
		}
	}

	//
	// Button click handlers
	//
	
	void OnRefreshClicked()
	{
		// Refresh in a searching state or in INVALID does nothing.
		if(m_state == eState.LEADERBOARD_LOCATION_REAL
		|| m_state == eState.LEADERBOARD_LOCATION_FAKE)
		{
			SetStateLeaderboardSearching();
		}
		else if(m_state == eState.CAMPAIGN_LOCATION_FAKE
		     || m_state == eState.CAMPAIGN_LOCATION_REAL)
		{
			SetStateCampaignSearching();
		}
	}
	
	void OnCancelClicked()
	{
		// Cancel only acts while searching: a leaderboard cancel goes to the fake leaderboard
		// state, and a campaign cancel goes to a random fallback.
		if(m_state == eState.LEADERBOARD_SEARCHING)
		{
			SetStateLeaderboardFake();
		}
		else if(m_state == eState.CAMPAIGN_SEARCHING)
		{
			SetStateCampaignFake(true);
		}
	}	
	
	void OnContinueClicked()
	{
		// Continuing from a leaderboard state moves on to the campaign step; a real leaderboard
		// result is reused as the campaign location without a new search.
		if(m_state == eState.LEADERBOARD_LOCATION_REAL)
		{
			// Go to the campaign screen so they can set their tailored location
			SetStateCampaignReal();
		}
		else if(m_state == eState.LEADERBOARD_LOCATION_FAKE)
		{
			// Show the "We'll set it to..."
			SetStateCampaignFake(false);
		}
		else
		{
			// If they havn't done the tutorial, take them through to it now so that they start off in the right place.
			if(GameStateDataController.Instance().GetUnlockedStageIndex() == 0
			&& !BuildSettings.IsMarketingBuild())
			{
				// With the unlocked stage index at 0 outside marketing builds, stage 0 is loaded
				// first; a player who has played through the tutorial goes to the mission screen
				// with the meta-game tutorial message, and everyone else gets the pre-mission
				// story.
				if (PettyData.Instance().m_playedThroughTutorial)
				{
					ExtractionData.Instance().LoadNewStage(0);
					GameStateDataController.Instance().BroadcastMessage("OnStartMetaGameTutorial");
					FrontEndStateController.Instance().TransitionToNewScreen("MissionScreen");
				}
				else
				{
					ExtractionData.Instance().LoadNewStage(0);
					FlowController.Instance().LoadPreMissionStory();
				}
			}
			else
			{
				// Go to the main screen
				FrontEndStateController.Instance().TransitionToNewScreen("StageSelectScreen");
			}
		}
	}
	
	void OnRandomClicked()
	{
		// Random always picks a fallback, which can be the same one as before, and shows the
		// message that names it.
		SetStateCampaignFake(true);
	}
}
