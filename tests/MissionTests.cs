/*
 * Plays missions end to end on a Game root that Setup builds: the roster, player data, game state,
 * the globe, a mission spec with one crate pickup and the loading flow. Setup also starts a
 * mission on location 0 unless init is false. Rescue adds a two-soldier squad, two scientists, the
 * extraction area and the HUD, and its tests advance in half-second frames, with trigger entries
 * sent through Enter and outcomes read from the shared Log. Later tests check the results maths,
 * floating messages, the pause menu, the story screens and the rewards panel through the same
 * setup and results singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
	/// <summary>The game's root (kept through loads) and a mission on location 0 from the exterminate spec.</summary>
	static CurrentMissionSetup Setup(bool init = true, eMode mode = eMode.EXTERMINATE)
	{
		GameObject game = Add("Game");
		Add<SoldierRoster>("Roster", game);
		Add<PlayerData15>("PlayerData", game);
		Add<GameStateDataController>("GameState", game);
		Add<AnalyticsTracker>("Analytics", game);
		Add<GlobeLocationData>("London", Add("Globe", game)).transform.parent.gameObject.AddComponent<GlobeDataController>();
		LevelSpec spec = Engine.NewAsset("ExterminateSpec").AddComponent<LevelSpec>();
		// The single crate pickup lets the story test tell the mission's own spec apart from the
		// stored spec.
		spec.AddPickup(Engine.NewAsset("Crate"), 5f, 2);
		Add<MissionSpecController>("Specs", game).m_specs = new[] { spec };
		LeaderboardAndLocationTests.AddLoadingFlow(game);
		CurrentMissionSetup setup = Add<CurrentMissionSetup>("Setup", game);
		if (init)
			setup.Init(0, 0, eLocale.CITY, mode, eTimeOfDay.DAY, spec, 0.5f, null, null);
		return setup;
	}

	/// <summary>
	/// Adds a squad member with fresh soldier data, the damage credited to it, a health value, two
	/// grenades, and a collider that Enter passes to the extraction trigger.
	/// </summary>
	static LocalPlayer Soldier(LocalSoldierController squad, float health, float damage = 0f)
	{
		LocalPlayer player = Add<LocalPlayer>("Soldier", squad.gameObject);
		player.m_soldierData = SoldierRoster.Instance().CreateNewSoldier(5, -1);
		player.m_totalDamageCausedToEnemies = damage;
		player.gameObject.AddComponent<Health>().m_health = health;
		player.gameObject.AddComponent<LocalGrenadeLauncher>().m_ammo = 2;
		player.gameObject.AddComponent<BoxCollider>();
		return player;
	}

	/// <summary>
	/// Returns a SpriteText on a child named Text, so callers reach the named container through
	/// transform.parent.
	/// </summary>
	static SpriteText Text(string name)
	{
		return Add<SpriteText>("Text", Add(name));
	}

	LocalPlayer[] m_soldiers;
	Health[] m_civilians;
	ExtractionArea m_area;

	/// <summary>Two soldiers, two scientists far off, the extraction area, the HUD and the mode, 31 s to go.</summary>
	SearchAndRescueMode Rescue()
	{
		Setup(true, eMode.RESCUE);
		Add<CurrentMissionResults>("Results");
		Add<PlayerScore>("Score");
		Text("Objective").transform.parent.gameObject.AddComponent<ObjectiveWidget>();
		Text("Messages").transform.parent.gameObject.AddComponent<MessageManager2d>();
		GameObject osprey = Engine.NewAsset("LandingOsprey");
		Add<OspreyDropOff>("DropOff", osprey).m_landingTime = 1f;
		Engine.RegisterResource("IntroOutro/LandingOsprey", osprey);
		PlayerSpawnBlock block = Add<PlayerSpawnBlock>("SpawnBlock");
		m_area = Add<ExtractionArea>("ExtractionArea", block.gameObject);
		Add<WorldGrid>("Grid").m_playerSpawnBlocks.Add(block);
		LocalSoldierController squad = Add<LocalSoldierController>("Squad");
		m_soldiers = new[] { Soldier(squad, 1f), Soldier(squad, 1f) };
		GameObject civilians = Add<CivilianController>("Civilians").gameObject;
		m_civilians = new[] { Add<Health>("Scientist", civilians), Add<Health>("Scientist", civilians) };
		foreach (Health civilian in m_civilians)
		{
			civilian.gameObject.AddComponent<BoxCollider>();
			// The scientists start 100 units away from the squad, so the objective counts none
			// until one is moved onto a soldier.
			civilian.transform.position = new Vector3(100, 0, 0);
		}
		GameObject mode = Add("Mode");
		mode.AddComponent<GameModeTimer>().m_timeToExtraction = 31f;
		return mode.AddComponent<SearchAndRescueMode>();
	}

	/// <summary>
	/// Sends the extraction area the trigger message with this component's collider, as if it had
	/// walked in.
	/// </summary>
	void Enter(Component who)
	{
		m_area.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
	}

	[Fact]
	public void RescueLandsWarnsCallsTheHelicopterAndLeavesWithEveryoneThenShowsResults()
	{
		GameModeExtractionLogic logic = Rescue().GetComponent<GameModeExtractionLogic>();
		SpriteText objective = ObjectiveWidget.Instance().GetComponentInChildren<SpriteText>();
		// The opening briefing is logged on the eleventh or twelfth frame, and by then the area is
		// active and set to take scientists to the safe point.
		Frames(10);
		Assert.DoesNotContain("Message:", Log);
		Frames(2);
		Assert.Contains("Message: 2 Scientists are stranded in the area, find them and get them back safely", Log);
		Assert.True(m_area.gameObject.active && m_area.m_takeCiviliansToSafePoint);
		Assert.Equal("0/2", objective.shownText);

		// Killing one scientist and moving the other onto a soldier makes the objective read 1/1
		// and starts the 30-second extraction countdown.
		m_civilians[0].m_health = 0f;
		m_civilians[1].transform.position = m_soldiers[1].transform.position;
		Frames(1, 0.5f);
		Assert.Contains("Message: A CLIENT HAS BEEN KILLED!", Log);
		Assert.Contains("Message: Extraction in 30s!", Log);
		Assert.Equal("1/1", objective.shownText);
		// With a scientist and one soldier inside, extraction is called on the second half-second
		// frame, not the first.
		Enter(m_civilians[1]);
		Enter(m_soldiers[1]);
		Frames(1, 0.5f);
		Assert.False(logic.IsExtractionCalled());
		Frames(1, 0.5f);
		Assert.True(logic.IsExtractionCalled());
		// Thirty-two more seconds pass without take-off or time-up because the other soldier is
		// still outside. Once that soldier enters, everyone is aboard, and the results load on the
		// sixteenth half-second frame after the entry.
		Frames(64, 0.5f);
		Assert.False(logic.HasHelicopterTakenOff());
		Assert.DoesNotContain("Time up", Log);
		Enter(m_soldiers[0]);
		Frames(1, 0.5f);
		Assert.True(logic.IsEveryoneInChopper());
		Frames(14, 0.5f);
		Assert.DoesNotContain("loading", Log);
		Frames(1, 0.5f);
		RescueResults results = (RescueResults)CurrentMissionResults.Instance().m_modeResults;
		Assert.Equal(new[] { 1, 2 }, new[] { results.m_numSaved, results.m_numCivilians });
		Assert.True(CurrentMissionResults.Instance().m_teamExtracted);
		Assert.Contains("loading Results", Log);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RescueFailsWhenTheSquadIsKilledOrTimeRunsOutAwayFromTheArea(bool squadKilled)
	{
		Rescue();
		// With one civilian, the briefing uses its singular wording.
		CurrentMissionSetup.Instance().GetLevelSpec().m_numCivilians = 1;
		Frames(12);
		Assert.Contains("Message: Find the stranded Scientist and get him back here to be extracted", Log);
		foreach (Health civilian in m_civilians)
			civilian.m_health = 0f;
		if (squadKilled)
			foreach (LocalPlayer soldier in m_soldiers)
				soldier.GetComponent<Health>().m_health = 0f;
		Frames(1, 0.5f);
		Assert.Contains(squadKilled ? "Message: ALL YOUR SOLDIERS HAVE BEEN KILLED!" : "Message: THEY HAVE ALL BEEN KILLED!", Log);
		if (!squadKilled)
		{
			// Counting the frame of the deaths, 62 half-second frames make 31 s without time-up,
			// and the 63rd frame logs it.
			Frames(61, 0.5f);
			Assert.DoesNotContain("Time up", Log);
			Frames(1, 0.5f);
			Assert.Contains("Time up", Log);
		}
		// Results load on the eighth half-second frame after the squad is killed, or on the
		// twelfth after time runs out. Either way they record a failed rescue with no extraction.
		Frames(squadKilled ? 7 : 11, 0.5f);
		Assert.DoesNotContain("loading", Log);
		Frames(1, 0.5f);
		Assert.False(CurrentMissionResults.Instance().m_teamExtracted);
		Assert.Contains("MISSION FAILED RESCUE", Log);
		Assert.Contains("loading Results", Log);
	}

	[Fact]
	public void ResultsShareXpByCreditedDamageThenApplyToRosterRewardsAndMission()
	{
		CurrentMissionSetup setup = Setup();
		// The rewards are 1000 credits and 20 research points, and the partial rescue later pays
		// half of each.
		setup.m_rewards = new MissionRewards { m_credits = 1000, m_researchPoints = 20 };
		LocalSoldierController squad = Add<LocalSoldierController>("Squad");
		// The three soldiers are: one kept at health 0.5 with 100 damage, a premium soldier at -1
		// with 10 damage, and one at -0.2 with no damage.
		SoldierData kept = Soldier(squad, 0.5f, 100f).GetSoldierData();
		SoldierData premium = Soldier(squad, -1f, 10f).GetSoldierData();
		premium.SetPremiumMissions(1);
		Soldier(squad, -0.2f);
		Add<PlayerScore>("Score").m_collectedXP = 90;
		Add<MetaGameParams>("Params");
		Add<ResearchPot>("Pot");
		Add<WarPointParams>("WarPoints");
		InGameProgressionData progress = Add<InGameProgressionData>("Progress");
		CurrentMissionResults results = Add<CurrentMissionResults>("Results");
		// Two credit pickups count 100, one research pickup 10 and one war point pickup 10, with
		// no zomberries.
		results.OnCreditsPickup();
		results.OnCreditsPickup();
		results.OnResearchPickup();
		results.OnWarPointsPickup();
		Assert.Equal(new[] { 100, 10, 10, 0 }, new[] { results.GetCreditsPickedUp(), results.GetResearchPointsPickedUp(), results.GetWarPointsPickedUp(), results.GetZomberriesPickedUp() });

		// Rescuing 1 of 2 is logged as PARTIAL_SUCCESS at 0.5. The 90 collected XP becomes 45, 23
		// and 23, the premium soldier's -1 health is recorded as 0.75, and the third soldier stays
		// at -0.2.
		results.MissionFinished(new RescueResults(1, 2), true);
		Assert.Equal(new[] { 45, 23, 23 }, results.m_soldierResults.Select(r => r.m_xp));
		Assert.Equal(new[] { 0.5f, 0.75f, -0.2f }, results.m_soldierResults.Select(r => r.m_health));
		Assert.Contains("ModeResult=PARTIAL_SUCCESS RewardPercentage=0.5 Rescued=1/2 MaxDamageCaused=100 TotalDamageCaused=200", Log);
		Assert.Contains("Soldier_3_GrenadesRemaining=2 ResearchPickups=1 CreditPickups=2", Log);
		Assert.Contains("MISSION SUCCESS EXTERMINATE MEDIUM", Log);

		// Applying the results leaves only the kept soldier in the roster, pays 500 credits and 10
		// research points, clears the level spec and counts no failure.
		results.ApplyResults();
		Frames(1);
		Assert.Equal(new[] { kept }, SoldierRoster.Instance().m_soldiers);
		Assert.Equal(0.5f, kept.GetHealth());
		Assert.Equal(500, PlayerData15.Instance().GetNumCredits());
		Assert.Equal(10, PlayerData15.Instance().GetNumResearchPoints());
		Assert.Null(setup.GetLevelSpec());
		Assert.Equal(0, progress.GetNumMissionsFailed());

		// An unlock mission must be completed in full; a team left behind never succeeds.
		setup.m_rewards = new MissionRewards { m_unlock = "M4A1" };
		Assert.False(results.IsSuccess());
		results.m_modeResults = new RescueResults(2, 2);
		Assert.True(results.IsSuccess());
		results.m_teamExtracted = false;
		Assert.False(results.IsSuccess());

		// A fresh rescue on the stored spec, finished with nobody saved and not successful, counts
		// one failed mission when applied.
		setup.Init(0, 0, eLocale.CITY, eMode.RESCUE, eTimeOfDay.DAY, MissionSpecController.Instance().m_specs[0], 0.5f, null, null);
		results.MissionFinished(new RescueResults(0, 2), false);
		results.ApplyResults();
		Assert.Equal(1, progress.GetNumMissionsFailed());
	}

	[Fact]
	public void MessagesTakeAFreeSlotOfTheirFontFaceTheCameraDriftAndFade()
	{
		MessageManager3d messages = Add<MessageManager3d>("Messages");
		// With four slots, face 1 messages land in slots 1 and 3, and a third face 1 message finds
		// no free slot.
		messages.m_maxTextStrings = 4;
		messages.m_font1Material = new Material("Font1");
		messages.m_font2Material = new Material("Font2");
		Frames(1);
		// The camera is added after the slots exist, and a frame later they render through it.
		InGameCamera camera = Add<Camera>("Camera").gameObject.AddComponent<InGameCamera>();
		camera.transform.rotation = Quaternion.Euler(0, 90, 0);
		Frames(1);
		SpriteText[] slots = messages.GetComponentsInChildren<SpriteText>();
		Assert.Equal(4, slots.Length);
		Assert.Equal(camera.camera, slots[0].renderCamera);

		messages.AddMessageWithVelocity("+10", Vector3.zero, Vector3.up, 1f, Color.red, 1);
		messages.AddMessage("A", Vector3.one, 1f, Color.white, 1);
		messages.AddMessage("B", Vector3.one, 1f, Color.white, 1);
		Assert.Equal(new[] { "", "+10", "", "A" }, slots.Select(s => s.shownText));
		Assert.True(slots[1].renderer.enabled);
		// Over five frames the velocity message rises to y 0.5, faces the camera's rotation and
		// fades to alpha 0.5, while the fixed message stays put. Four more frames hide it.
		Frames(5);
		Assert.Equal(new Vector3(0, 0.5f, 0), slots[1].transform.position);
		Assert.Equal(Vector3.one, slots[3].transform.position);
		Assert.Equal(camera.transform.rotation, slots[1].transform.rotation);
		Assert.Equal(0.5f, slots[1].color.a, 3);
		Frames(4);
		Assert.False(slots[1].renderer.enabled);

		// A message given a transform is parented to it, here the camera, and takes slot 0.
		messages.AddMessage("C", camera.transform, Vector3.forward, 1f, Color.white);
		Assert.Equal("C", slots[0].shownText);
		Assert.Equal(camera.transform, slots[0].transform.parent);

		// A slot that followed a unit outlives it.
		GameObject unit = Add("Unit");
		Frames(10);
		messages.AddMessage("D", unit.transform, Vector3.up, 1f, Color.white);
		Frames(10);
		Object.Destroy(unit);
		Frames(1);
		messages.AddMessage("E", Vector3.one, 1f, Color.white, 0);
		Assert.Equal("E", slots[0].shownText);
		// Clear disables every slot's renderer, whether the slot is in use or not.
		messages.Clear();
		Assert.All(slots, s => Assert.False(s.renderer.enabled));
	}

	[Fact]
	public void LevelSpecTakesEnemyTypesSpawnTypesAndPickups()
	{
		LevelSpec spec = Add<LevelSpec>("Spec");
		EnemySpec zombie = Engine.NewAsset("Zombie").AddComponent<EnemySpec>();
		GameObject crate = Engine.NewAsset("Crate");
		// Enemy types keep the coverage passed in, while spawn enemy types get a max coverage of
		// 1. Each pickup stores its prefab, spacing and count.
		spec.AddEnemyType(zombie, 0.3f);
		spec.AddSpawnEnemyType(zombie);
		spec.AddPickup(crate, 12f, 3);
		Assert.Equal(zombie, spec.m_enemies.Single().m_enemySpec);
		Assert.Equal(0.3f, spec.m_enemies[0].m_maxCoverage);
		Assert.Equal(1f, spec.m_spawnEnemies.Single().m_maxCoverage);
		Assert.Equal(new object[] { crate, 12f, 3 }, new object[] { spec.m_pickups[0].m_pickupPrefab, spec.m_pickups[0].m_minDistanceToOtherPickup, spec.m_pickups[0].m_numToCreate });
	}

	[Fact]
	public void PauseFreezesTimeAndSlidesInBackResumesSlidersSetVolumesQuitLeaves()
	{
		CurrentMissionSetup setup = Setup();
		Camera hudCamera = Add<Camera>("HudCamera", Add<Hud>("Hud").gameObject);
		PlayerPreferences prefs = Add<PlayerPreferences>("Prefs");
		Add<AudioManager>("Audio");
		Add<MusicManager>("Music");
		Add<LoadScene>("LoadScene");
		Text("Messages").transform.parent.gameObject.AddComponent<MessageManager2d>();
		GameObject menuObject = Add("PauseMenu");
		GameObject buttons = Add("Buttons", menuObject);
		HudButton back = Add<HudButton>("Back", buttons);
		back.transform.position = new Vector3(-2, 0, 10);
		Add<HudButton>("Quit", buttons).transform.position = new Vector3(0, 0, 10);
		Add<HudButton>("Restart", buttons).transform.position = new Vector3(2, 0, 10);
		GameObject sliders = Add("Sliders", menuObject);
		FrontEndSlider music = Add<FrontEndSlider>("Music", sliders);
		music.transform.position = new Vector3(0, -2, 10);
		Add<FrontEndSlider>("Sfx", sliders).transform.position = new Vector3(0, 2, 10);
		PauseMenu menu = menuObject.AddComponent<PauseMenu>();
		// The menu rests at m_offPositionY 5 and slides to 0 while paused, even though timeScale
		// is 0 and Time.time stays still.
		menu.m_offPositionY = 5f;
		Frames(1);

		menu.Pause();
		Assert.Equal(0f, Time.timeScale);
		float time = Time.time;
		Frames(20);
		Assert.Equal(time, Time.time);
		Assert.Equal(0f, menu.transform.position.y);
		// A touch a quarter unit right of the music slider's centre sets the music volume to 0.75
		// and leaves sfx at 1.
		Vector2 musicEnd = hudCamera.WorldToScreenPoint(music.transform.position + new Vector3(0.25f, 0, 0));
		menu.BeginTouch(musicEnd);
		menu.UpdateTouch(musicEnd);
		Assert.Equal(0.75f, prefs.m_musicVolume, 3);
		Assert.Equal(1f, prefs.m_sfxVolume);

		Vector2 backPoint = hudCamera.WorldToScreenPoint(back.transform.position);
		// A touch that ends 100 pixels from where it began does not press Back. A tap does press
		// it, but the game stays paused until the menu has slid back to 5.
		menu.BeginTouch(backPoint);
		menu.EndTouch(backPoint + new Vector2(100, 0));
		Assert.True(menu.IsPaused());
		menu.BeginTouch(backPoint);
		menu.EndTouch(backPoint);
		Assert.True(menu.IsPaused());
		Frames(20);
		Assert.False(menu.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(5f, menu.transform.position.y);

		menu.Pause();
		Frames(20);
		// Restart reloads the mission through the flow controller, and Quit clears the level spec
		// and loads the story screens. Both leave timeScale at 1.
		Vector2 restartPoint = hudCamera.WorldToScreenPoint(new Vector3(2, 0, 10));
		menu.BeginTouch(restartPoint);
		menu.EndTouch(restartPoint);
		Assert.Contains("FlowController: loading Mission", Log);
		Assert.Equal(1f, Time.timeScale);
		Vector2 quitPoint = hudCamera.WorldToScreenPoint(new Vector3(0, 0, 10));
		menu.BeginTouch(quitPoint);
		menu.EndTouch(quitPoint);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(setup.GetLevelSpec());
		Assert.Contains("LoadScene: loading StoryScreens", Log);
	}

	[Fact]
	public void StoryScreensSetUpTheTutorialOnceAndLoadItThenHandOnToTheFrontEnd()
	{
		CurrentMissionSetup setup = Setup(false);
		GameObject game = setup.transform.parent.gameObject;
		Add<ProfileManager>("Profile", game);
		Add<PettyData>("Petty", game);
		Add<MusicManager>("Music", game);
		GameObject tutorial = Add<MetaGameTutorialWidget>("MetaGameTutorial", game).gameObject;
		tutorial.active = false;
		R2Settings.SetPlayerToken("player");
		PreMissionStoryScreen story = Add<PreMissionStoryScreen>("Story", game);
		Frames(1);
		// Finishing, or skipping during the fade-out, loads nothing yet. After three more frames,
		// a skip followed by Finished loads the mission exactly once.
		FlowController.Instance().LoadPreMissionStory();
		story.Finished();
		Assert.DoesNotContain("loading Mission", Log);
		Frames(7); // 0.2 s into the fade-out
		story.SendMessage("OnSkipClicked");
		Assert.DoesNotContain("loading Mission", Log);
		Frames(3);
		story.SendMessage("OnSkipClicked");
		story.Finished();
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "loading Mission"));
		SoldierData second = SoldierRoster.Instance().m_soldiers[1];
		// The tutorial setup gives the second soldier level 40 with M4A1 and MiniUzi and switches
		// the mode to TUTORIAL.
		Assert.Equal(new object[] { 40, "M4A1", "MiniUzi" }, new object[] { second.GetLevel(), second.GetPrimaryWeapon(), second.GetSecondaryWeapon() });
		Assert.Equal(eMode.TUTORIAL, setup.GetMode());
		// The mission's spec has no pickups while the stored spec keeps its crate, so setup holds
		// a separate spec. That spec is the same object found in the loaded Mission scene.
		Assert.Empty(setup.GetLevelSpec().m_pickups);
		Assert.Single(MissionSpecController.Instance().m_specs[0].m_pickups);

		Frames(10);
		Assert.Equal("Mission", Application.loadedLevelName);
		Assert.Same(setup.GetLevelSpec(), Object.FindObjectOfType(typeof(LevelSpec)));
		PostMissionStoryScreen post = Add<PostMissionStoryScreen>("PostStory");
		Frames(1);
		Assert.True(PettyData.Instance().m_playedThroughTutorial);
		post.SendMessage("OnSkipClicked");
		Assert.True(GameStateDataController.Instance().IsTutorial());
		Assert.True(tutorial.active);
		Assert.Contains("loading FrontEnd", Log);
		// FrontEnd is registered only after the load was requested. Eleven frames later the front
		// end is at the squad select screen and the loading widget is gone.
		Engine.RegisterLevel("FrontEnd", delegate
		{
			GameObject frontEnd = Add("FrontEnd");
			Add("SquadSelectScreen", frontEnd).active = false;
			frontEnd.AddComponent<FrontEndStateController>();
		});
		Frames(11);
		Assert.True(FrontEndStateController.Instance().IsAtScreen("SquadSelectScreen"));
		Assert.Null(LoadingScreen15.Instance().transform.Find("LoadingWidget"));
	}

	[Fact]
	public void RewardsPanelShowsTheEarnedShareThenHandsBackToTheResultsScreen()
	{
		CurrentMissionSetup setup = Setup();
		setup.m_rewards = new MissionRewards { m_credits = 2000, m_researchPoints = 20 };
		CurrentMissionResults results = Add<CurrentMissionResults>("Results");
		results.MissionFinished(new RescueResults(1, 2), true);
		GameObject panel = Add("RewardsPanel");
		UILabel credits = Add<UILabel>("CreditsLabel", panel);
		UILabel research = Add<UILabel>("ResearchPointsLabel", panel);
		Add<UILabel>("ZomberriesLabel", panel);
		panel.AddComponent<MissionRewardsWidget>();
		panel.AddComponent<RewardsPanel>();
		Add<ResultsScreen15>("ResultsScreen").m_panels = new[] { panel };
		Frames(1);
		// These are half of the 2000 credits and 20 research points, shown with a thousands
		// separator.
		Assert.Equal(new[] { "1,000", "10" }, new[] { credits.text, research.text });
		// The panel stays up for twenty frames in all, then hides, applies the results and loads
		// the front end.
		Frames(19);
		Assert.True(panel.active);
		Frames(1);
		Assert.False(panel.active);
		Assert.Null(setup.GetLevelSpec());
		Assert.Equal(1000, PlayerData15.Instance().GetNumCredits());
		Assert.Contains("loading FrontEnd", Log);
	}
}
