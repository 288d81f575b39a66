/*
 * Runs one rescue round. Start waits for the local player, spawns the landing aircraft with an
 * intro message and enables the extraction area at the first player spawn block. Each frame,
 * Update does nothing until the drop-off lands. It then watches for three endings: all soldiers
 * dead, everyone aboard, or extraction time running out. Any of these sets the finished flag and a
 * countdown, after which results are recorded and the results screen is loaded. Until then it
 * announces civilian deaths, refreshes the objective text and calls extraction in the last 30
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SearchAndRescueMode : MonoBehaviour
{

	GameModeTimer m_timer;
	GameModeExtractionLogic m_extractionLogic;
	GameState m_gameState;
	OspreyDropOff m_dropOffSetPiece = null;
	LevelSpec m_levelSpec = null;
	PlayerScore m_playerScore;
	Health m_playerHealth;
	
	/// <summary>
	/// Counts down once m_finished is set, starting at 3, 5 or 6 seconds depending on how the round
	/// ended; results wait until it drops below zero.
	/// </summary>
	float m_resultsTimer = 0f;
	bool m_finished = false;
	
	/// <summary>
	/// Last seen number of killed civilians, so a death message appears once per change rather than
	/// every frame.
	/// </summary>
	int m_numCiviliansKilled = 0;
	/// <summary>
	/// Starts at -1, which no sum of non-negative counts can equal, so the first objective refresh
	/// always writes text.
	/// </summary>
	int m_lastPrimaryGoalValue = -1;
	
	bool m_helicopterTriggered = false;
	
	void Awake()
	{
		// Created in Awake because Update reads m_gameState, and Update can run while the Start
		// coroutine is still yielding.
		m_extractionLogic = gameObject.AddComponent<GameModeExtractionLogic>();
		m_gameState = gameObject.AddComponent<GameState>();
		m_timer = GetComponent<GameModeTimer>();
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{		
		// Polls each frame, since the player's position and rotation place the aircraft.
		while(LocalPlayer.Instance() == null)
		{
			yield return 0;
		}
		
		LocalPlayer player = LocalPlayer.Instance();
		m_levelSpec = FindObjectOfType(typeof(LevelSpec)) as LevelSpec;
		
		
		GameObject landingOspreyPrefab = Resources.Load("IntroOutro/LandingOsprey", typeof(GameObject)) as GameObject;
		GameObject osprey = Instantiate(landingOspreyPrefab, player.transform.position, player.transform.rotation) as GameObject;
		m_dropOffSetPiece = osprey.GetComponentInChildren<OspreyDropOff>();
		
		// Exactly one civilian gets singular text; any other count, including zero, uses the
		// plural text with the number. The flag is true while recorded plays are below 2.
		if(m_levelSpec.m_numCivilians == 1)
		{
			if(BuildSettings.UseLocalisedStrings())
				m_dropOffSetPiece.SetIntroMessage(Localization.instance.Get("TEXT_Intro_Rescue_Single"), PlayerData15.Instance().GetNumPlays(eMode.RESCUE) < 2);
			else
				m_dropOffSetPiece.SetIntroMessage("Find the stranded Scientist and get him back here to be extracted", PlayerData15.Instance().GetNumPlays(eMode.RESCUE) < 2);
		}
		else
		{
			if(BuildSettings.UseLocalisedStrings())
				m_dropOffSetPiece.SetIntroMessage(string.Format(Localization.instance.Get("TEXT_Intro_Rescue_Multi"), m_levelSpec.m_numCivilians), PlayerData15.Instance().GetNumPlays(eMode.RESCUE) < 2);
			else
				m_dropOffSetPiece.SetIntroMessage(m_levelSpec.m_numCivilians + " Scientists are stranded in the area, find them and get them back safely", PlayerData15.Instance().GetNumPlays(eMode.RESCUE) < 2);
		}

		m_playerHealth = player.gameObject.GetComponent<Health>();

		ExtractionArea extractionArea = WorldGrid.Instance().m_playerSpawnBlocks[0].GetComponentInChildren<ExtractionArea>();
		
		// The spawn block can exist before its extraction area does, so this polls each frame
		// until it appears.
		while(extractionArea == null)
		{
			yield return 0;
			extractionArea = WorldGrid.Instance().m_playerSpawnBlocks[0].GetComponentInChildren<ExtractionArea>();
		}

		extractionArea.m_takeCiviliansToSafePoint = true;
		extractionArea.gameObject.SetActiveRecursively(true);

		m_playerScore = PlayerScore.Instance();

		ObjectiveWidget.Instance().SetIcon(eMode.RESCUE);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// m_dropOffSetPiece stays null until Start spawns the aircraft, so no end checks run
		// before landing.
		if(!m_gameState.HasStarted())
		{
			if(m_dropOffSetPiece != null && m_dropOffSetPiece.HasLanded())
			{
				m_gameState.SetStarted();
			}
			else
			{
				return;
			}
		}
		
		if(m_finished)
		{
			if(m_resultsTimer < 0f)
			{
				// Without extraction, results follow as soon as the countdown expires. With
				// extraction, they also wait until the helicopter has been airborne for more than
				// 2.5 seconds.
				if(!m_extractionLogic.IsPlayerExtracted() || (m_extractionLogic.HasHelicopterTakenOff() && m_extractionLogic.GetTimeSinceHelicopterTakeOff() > 2.5f))
				{
					CurrentMissionResults results = CurrentMissionResults.Instance();
					RescueResults rescueResults = new RescueResults(m_extractionLogic.GetCiviliansSaved(), m_levelSpec.m_numCivilians);
					results.MissionFinished(rescueResults, m_extractionLogic.IsPlayerExtracted());
					FlowController.Instance().LoadResultsScreen();
					enabled = false;
				}
			}
			
			m_resultsTimer -= Time.deltaTime;
			
			return;
		}
		
		// None of these checks returns, so a later one can overwrite the countdown in the same
		// frame. For example, all dead (3) followed by time up gives 5.
		if(LocalSoldierController.Instance().AreAllDead())
		{
			if(BuildSettings.UseLocalisedStrings())
				MessageManager2d.Instance().AddPrimaryMessage(Localization.instance.Get("TEXT_All_Soldiers_Killed"), 3f);
			else
				MessageManager2d.Instance().AddPrimaryMessage("ALL YOUR SOLDIERS HAVE BEEN KILLED!", 3f);
			
			m_finished = true;
			m_resultsTimer = 3f;
		}

		if(m_extractionLogic.IsEveryoneInChopper())
		{
			m_finished = true;
			m_resultsTimer = 6f;
            m_gameState.SetFinished();
		}

		if(m_timer != null && m_timer.GetTimeToExtraction() < 0f)
		{
			// Time up ends the round unless the player is inside the area and extraction is
			// already called; in that case play goes on until everyone boards.
			if(!m_extractionLogic.IsPlayerInArea() || !m_extractionLogic.IsExtractionCalled())
			{
				m_extractionLogic.OnTimeUp();
				m_finished = true;
				m_resultsTimer = 5f;
			}
		}

		if(!m_finished)
		{
			int numCivilians = CivilianController.Instance().GetNumCivilians();
			// Killed is total minus alive: 4 civilians with 3 alive gives 1.
			int numCiviliansKilled = numCivilians - CivilianController.Instance().GetNumCiviliansAlive();
			if(numCiviliansKilled != m_numCiviliansKilled)
			{
				if(numCivilians == numCiviliansKilled)
				{
					if(BuildSettings.UseLocalisedStrings())
						MessageManager2d.Instance().AddPrimaryMessage(Localization.instance.Get("TEXT_They_Have_All_Been_Killed"), 3f);
					else
						MessageManager2d.Instance().AddPrimaryMessage("THEY HAVE ALL BEEN KILLED!", 3f);
				}
				else
				{
					if(BuildSettings.UseLocalisedStrings())
						MessageManager2d.Instance().AddPrimaryMessage(Localization.instance.Get("TEXT_A_Client_Killed"), 3f);
					else
						MessageManager2d.Instance().AddPrimaryMessage("A CLIENT HAS BEEN KILLED!", 3f);
				}
				
				m_numCiviliansKilled = numCiviliansKilled;
			}
		}
		
		UpdateObjectiveWidget();

		if(m_timer != null)
		{
			float timeToExtraction = m_timer.GetTimeToExtraction();
			// True only on the frame the value crosses 30. For example, 30.01 with a delta of 0.02
			// checks 29.99.
			if(timeToExtraction > 30f && timeToExtraction - Time.deltaTime <= 30f)
			{
				if(BuildSettings.UseLocalisedStrings())
					MessageManager2d.Instance().AddPrimaryMessage(Localization.instance.Get("TEXT_Extraction_In_30_Seconds"), 3f);
				else
					MessageManager2d.Instance().AddPrimaryMessage("Extraction in 30s!", 3f);
			}
			
			if(timeToExtraction < 30f && !m_helicopterTriggered)
				m_extractionLogic.CallForExtraction(false, false);
		}
		
	}
	
	void UpdateObjectiveWidget()
	{	
		int civiliansFulfilled = CivilianController.Instance().GetNumFollowingCivilians();
		int civiliansAlive = CivilianController.Instance().GetNumCiviliansAlive();
		
		// Packs both counts into one number so a change in either triggers a refresh: 2 following
		// and 3 alive gives 3002.
		int goalValue = civiliansFulfilled + civiliansAlive * 1000;
		
		if(goalValue != m_lastPrimaryGoalValue)
		{
			ObjectiveWidget.Instance().SetPrimaryText(civiliansFulfilled.ToString() + "/" + CivilianController.Instance().GetNumCiviliansAlive());
			
			m_lastPrimaryGoalValue = goalValue;
		}
	}
}
