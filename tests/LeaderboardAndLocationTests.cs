/*
 * Runs the leaderboard screen, the location search screen, the loading screen and the intro text
 * against a loopback R2Server in a scene that stands in for the game. AddGame builds the root
 * object that every test shares, and FramesUntil steps frames with short sleeps so the server's
 * replies can arrive. The server and network reachability are changed by the tests and put back in
 * Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class LeaderboardAndLocationTests : SceneTest
{
	public override void Dispose()
	{
		// The server was started by AddGame, and the leaderboard test sets reachability to
		// NotReachable. Both are reset here so the next test starts from the defaults.
		R2Server.Stop();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		base.Dispose();
	}

	/// <summary>The loading screen with its fading widget, and the level flow that shows it.</summary>
	internal static void AddLoadingFlow(GameObject game)
	{
		GameObject widget = Engine.NewAsset("LoadingWidget");
		Animation fade = widget.AddComponent<Animation>();
		// Each fade clip lasts 0.5 seconds. IsFinishedFading is polled later against these clips.
		fade.AddClip(new AnimationClip("MasterFadeIn", 0.5f), "MasterFadeIn");
		fade.AddClip(new AnimationClip("MasterFadeOut", 0.5f), "MasterFadeOut");
		Add<UILabel>("MainTipText", widget).gameObject.AddComponent<UILabelTicker>();
		Add<LoadingScreen15>("LoadingScreen", game).m_widgetPrefab = widget;
		game.AddComponent<FlowController>();
	}

	/// <summary>Steps frames, giving the loopback server time to answer, until done.</summary>
	static void FramesUntil(Func<bool> done)
	{
		// The loop runs at most 400 frames of 0.02 seconds each, with a 25 ms sleep per frame, so
		// about 10 seconds of wall time. The assert after it fails the test if the condition never
		// became true.
		for (int i = 0; i < 400 && !done(); i++)
		{
			Frames(1, 0.02f);
			Thread.Sleep(25);
		}
		Assert.True(done());
	}

	static GameObject Child(Component parent, string name)
	{
		// Finds a descendant of parent by name. The helpers below read labels and send clicks
		// through it.
		return GameObjectUtils.FindChildGameObject(parent.transform, name);
	}

	static string Text(Component parent, string name)
	{
		return Child(parent, name).GetComponent<UILabel>().text;
	}

	static void Click(Component parent, string button)
	{
		Child(parent, button).SendMessage("OnClick");
	}

	static void Button(string name, GameObject screen, string function)
	{
		// Wires a child button so that a click calls the named method on the screen object.
		UIButtonMessage button = Add<UIButtonMessage>(name, screen);
		button.target = screen;
		button.functionName = function;
	}

	/// <summary>The game's root object, kept through level loads: server settings, profile, leaderboard
	/// client, campaign data and the loading screen with its widget prefab.</summary>
	static GameObject AddGame()
	{
		GameObject game = Add("Game");
		// The server address comes from starting the loopback server, so every test that builds
		// the game gets a live server.
		Add<R2Settings>("R2Settings", game).m_serverURL = R2Server.Start();
		Add<ProfileManager>("Profile", game);
		Add<LeaderboardData>("Leaderboards", game);
		Add<LocationController>("Location", game);
		Add<PlayerLocationData>("PlayerLocation", game);
		Add<GameStateDataController>("GameState", game);
		Add<PettyData>("Petty", game);
		Add<ExtractionData>("Extraction", game);
		AddLoadingFlow(game);
		Add<GlobeController>("GlobeCamera").m_grid = Add("Grid");
		return game;
	}

	[Fact]
	public void LeaderboardScreenShowsBoardsFromTheServerDrillsIntoRegionsAndCyclesThePlayers()
	{
		AddGame();
		// Four scores are asked for, which is the count the globe renderer reports once the board
		// arrives.
		LeaderboardData.Instance().m_numScores = 4;
		string me = R2Server.RegisterPlayer("Me");
		R2Settings.SetPlayerToken(me);
		foreach (string name in new[] { "Ann", "Bob", "Cat", "Dan" })
			R2Server.SubmitScore(0, R2Server.RegisterPlayer(name), 1000 - name[0], 10f, 50f);
		R2Server.SubmitScore(0, me, 100, float.NaN, float.NaN);
		// Only the player has scored on board 1, which is why a drilled-in view later shows the
		// player at rank 1.
		R2Server.SubmitScore(1, me, 100, float.NaN, float.NaN);
		Add<WorldLocationData>("World");
		Add<Globe>("Globe");
		Add<LeaderboardGlobeRenderer>("Blips").m_blipPrefab = Engine.NewAsset("Blip");
		GameObject dialogs = Add("Dialogs");
		DialogTests.AddYesNo(dialogs);
		CharacterDialog dialog = DialogTests.AddCharacter(dialogs);
		dialogs.AddComponent<DialogManager>();

		GameObject frontEnd = Add("FrontEnd");
		Add("MissionScreen", frontEnd);
		GameObject screen = Add("LeaderboardScreen", frontEnd);
		Button("ParentButton", screen, "OnParentClicked");
		Add("UpdatingDialogue", screen);
		UILabel title = Add<UILabel>("TitleLabel", screen);
		GameObject labels = Add("PlayerLabels", screen);
		// Rows are created in reverse order. Sorting by name below puts them back in the order
		// Row0, Row1, Row2 either way.
		for (int i = 2; i >= 0; i--)
		{
			GameObject row = Add("Row" + i, labels);
			foreach (string label in new[] { "RankLabel", "NameLabel", "ScoreLabel" })
				Add<UILabel>(label, row);
			Add("Background", row);
			Add("PlayerMarker", row);
			row.AddComponent<PlayerScoreButton>();
		}
		GameObject regionButton = Engine.NewAsset("RegionButton");
		Add<UILabel>("Label", regionButton);
		Add("Star", regionButton);
		regionButton.AddComponent<RegionButton>();
		GameObject regions = Add("Regions", screen);
		UIScrollableList list = Add<UIScrollableList>("List", regions);
		regions.AddComponent<SelectableLocationWidget>().m_buttonPrefab = regionButton;
		screen.AddComponent<LeaderboardScreen>();
		// The screen starts inactive, and the transition below is what brings it up.
		screen.SetActiveRecursively(false);
		FrontEndStateController states = frontEnd.AddComponent<FrontEndStateController>();

		PlayerScoreButton[] buttons = labels.GetComponentsInChildren<PlayerScoreButton>(true).OrderBy(b => b.name).ToArray();
		// The lookup without the include-inactive flag returns only visible rows, so the row count
		// tracks how many rows the screen has filled. A trailing star marks the row with the
		// player marker.
		Func<string[]> rows = () => labels.GetComponentsInChildren<PlayerScoreButton>().OrderBy(b => b.name)
			.Select(b => Text(b, "RankLabel") + " " + Text(b, "NameLabel") + " " + Text(b, "ScoreLabel") + (Child(b, "PlayerMarker").active ? " *" : "")).ToArray();
		Func<RegionButton[]> regionButtons = () => list.GetComponentsInChildren<RegionButton>();
		Func<string[]> regionNames = () => regionButtons().Select(b => b.GetComponentInChildren<UILabel>().text + (Child(b, "Star").active ? " *" : "")).ToArray();
		// Gives the index of the highlighted row, or -1 if no row's Background is active.
		Func<int> highlighted = () => Array.FindIndex(buttons, b => Child(b, "Background").active);

		// The player's regions answer late; the board, asked for after them, still shows the star.
		R2Server.RegionsDelay = 300;
		states.TransitionToNewScreen("LeaderboardScreen");
		// The screen counts as loaded once three rows show and the updating notice is hidden. The
		// three rows are the top two plus the player's own row at rank 5.
		FramesUntil(() => rows().Length == 3 && !Child(screen.transform, "UpdatingDialogue").active);
		Assert.Equal(new[] { "1 Ann 935", "2 Bob 934", "5 Me 100 *" }, rows());
		Assert.Equal("Global", title.text);
		Assert.False(Child(screen.transform, "ParentButton").active);
		Assert.Equal(new[] { "Europe *", "North America", "South America", "Africa", "Asia", "Oceania" }, regionNames());
		Assert.Equal(4, LeaderboardGlobeRenderer.Instance().GetNumScores());
		Assert.False(dialog.gameObject.active);

		// The highlight moves on after 6 seconds; a click picks a row.
		Assert.Equal(0, highlighted());
		// 61 frames of 0.1 seconds make 6.1 seconds, just past the 6-second step.
		Frames(61, 0.1f);
		Assert.Equal(1, highlighted());
		buttons[2].SendMessage("OnClick");
		Assert.Equal(2, highlighted());
		// Only the rows with a button take the highlight in turn.
		Frames(101, 0.1f);
		Assert.Equal(0, highlighted());

		// A drag scrolls the list and selects nothing; a press selects.
		RegionButton europe = regionButtons()[0];
		europe.SendMessage("OnPress", true);
		europe.SendMessage("OnDrag", new Vector2(0, 30));
		europe.SendMessage("OnPress", false);
		Frames(5);
		Assert.Equal("Global", title.text);
		// The drag's delta of 30 moves the list by 30, and the release after a drag selects no
		// region.
		Assert.Equal(30f, list.transform.localPosition.y);
		europe.SendMessage("OnPress", true);
		europe.SendMessage("OnPress", false);
		// Drilling into Europe swaps in its five countries, shows the parent button and resets the
		// scroll to 0.
		FramesUntil(() => title.text == "Europe" && regionButtons().Length == 5);
		Assert.True(Child(screen.transform, "ParentButton").active);
		Assert.Equal(0f, list.transform.localPosition.y);
		Assert.Equal(new[] { "United Kingdom", "France", "Germany", "Spain", "Italy" }, regionNames());
		Assert.Equal(new[] { "1 Me 100 *" }, rows());

		Click(screen.transform, "ParentButton");
		FramesUntil(() => title.text == "Global" && regionButtons().Length == 6);

		// Leaving clears the globe; with no network the board still opens behind an error.
		screen.SendMessage("OnBackClicked");
		Assert.True(states.IsAtScreen("MissionScreen"));
		Assert.Equal(0, LeaderboardGlobeRenderer.Instance().GetNumScores());
		// Reachability is restored in Dispose.
		Application.internetReachability = NetworkReachability.NotReachable;
		states.TransitionToNewScreen("LeaderboardScreen");
		// The error dialog shows right away, without stepping any frames.
		Assert.True(dialog.gameObject.active);
		Assert.Equal("There was a problem contacting the leaderboards. Please check your Internet connection.", Text(dialog, "MessageLabel"));
	}

	/// <summary>The location search screen on the front end, beside the screens it leads to.</summary>
	static LocationSearchScreen AddLocationSearch(out FrontEndStateController states)
	{
		GameObject frontEnd = Add("FrontEnd");
		Add("MissionScreen", frontEnd);
		Add("StageSelectScreen", frontEnd);
		GameObject screen = Add("LocationSearchScreen", frontEnd);
		Add<UILabel>("StateTextLabel", screen);
		Add<UILabel>("MessageLabel", screen);
		Add<UILabel>("CurrentLocationLabel", screen).gameObject.AddComponent<UILabelTicker>();
		Button("CancelButton", screen, "OnCancelClicked");
		Button("ContinueButton", screen, "OnContinueClicked");
		// Both continue buttons call the same handler.
		Button("CautionContinueButton", screen, "OnContinueClicked");
		Button("RefreshButton", screen, "OnRefreshClicked");
		Button("RandomButton", screen, "OnRandomClicked");
		Add("Spinner", screen);
		LocationSearchScreen search = screen.AddComponent<LocationSearchScreen>();
		// Only one fallback is given, so a random pick or a fallback always gives York.
		search.m_fallbackLocations = new[] { new LocationSearchScreen.GlobeStartLocation { m_locationName = "York", m_funName = "The Minster" } };
		states = frontEnd.AddComponent<FrontEndStateController>();
		// The stubbed locality lookup answers "Leeds" only for the exact fix 53.8, -1.5 and null
		// for anything else. This stands in for reverse geocoding.
		AndroidJavaClass.SetCall("LocaleAndroid", "getLocality", args => (float)args[0] == 53.8f && (float)args[1] == -1.5f ? "Leeds" : null);
		return search;
	}

	[Fact]
	public void LocationSearchFindsTheLeaderboardAndCampaignLocationsThenStartsTheTutorialTheMissionScreenOrTheStageSelect()
	{
		AddGame();
		LocationSearchScreen search = AddLocationSearch(out FrontEndStateController states);
		GameStateDataController state = GameStateDataController.Instance();
		PlayerLocationData location = PlayerLocationData.Instance();
		// The fix is set before the screen opens, so the first search succeeds.
		Input.location.SetFix(true, 53.8f, -1.5f);

		states.TransitionToNewScreen("LocationSearchScreen");
		Assert.Equal("We are using your GPS to find you a Leaderboard location to compete in.", Text(search, "MessageLabel"));
		Assert.True(Child(search, "Spinner").active && Child(search, "CancelButton").active);
		Assert.False(Child(search, "ContinueButton").active);
		// Two frames are enough for the search to complete and name the leaderboard location.
		Frames(2);
		Assert.Equal("LEADERBOARD LOCATION", Text(search, "StateTextLabel"));
		Assert.Equal("Your scores will be posted in Leeds", Text(search, "MessageLabel"));
		Assert.Equal("Leeds", location.GetLeaderboardLocationName());
		Assert.Equal(-1.5f, location.GetLeaderboardLong());

		// The first continue accepts the leaderboard location and moves the screen to the campaign
		// stage.
		Click(search, "ContinueButton");
		Assert.Equal("CAMPAIGN LOCATION", Text(search, "StateTextLabel"));
		Assert.Equal("Your experience will be tailored around Leeds", Text(search, "MessageLabel"));
		Assert.Equal("Leeds", location.GetCampaignLocationName());
		Assert.True(Child(search, "RandomButton").active);

		// With stage index 1 unlocked, continuing leads to stage select and starts no stage.
		state.m_unlockedStageIndex = 1;
		Click(search, "ContinueButton");
		Assert.True(states.IsAtScreen("StageSelectScreen"));
		Assert.False(state.IsStageInProgress());

		// Back on the screen the fix is kept, so it goes straight to the found location.
		Action finish = () =>
		{
			states.TransitionToNewScreen("LocationSearchScreen");
			Click(search, "ContinueButton");
			Click(search, "ContinueButton");
		};
		// With stage 0 and the tutorial already played, continuing goes to the mission screen with
		// the tutorial stage running.
		state.m_unlockedStageIndex = 0;
		PettyData.Instance().m_playedThroughTutorial = true;
		TimeData time = Add<TimeData>("Time");
		finish();
		Assert.True(states.IsAtScreen("MissionScreen"));
		Assert.True(state.IsStageInProgress() && state.IsTutorial());
		// 1000 times 3600 gives 3,600,000.
		Assert.Equal(1000f * 3600f, time.GetTimeRemaining());
		Assert.Equal(0, state.GetCurrentStageIndex());

		// If the tutorial has not been played, the flow loads the PreMissionStory level instead.
		PettyData.Instance().m_playedThroughTutorial = false;
		finish();
		Assert.Contains("FlowController: loading PreMissionStory", Log);
		FramesUntil(() => Application.loadedLevelName == "PreMissionStory");
	}

	[Fact]
	public void WithoutGpsTheLocationsFallBackAndRefreshCancelAndRandomSearchAgainOrPickAFallback()
	{
		AddGame();
		LocationSearchScreen search = AddLocationSearch(out FrontEndStateController states);
		PlayerLocationData location = PlayerLocationData.Instance();

		states.TransitionToNewScreen("LocationSearchScreen");
		// With no fix set, ten frames let the search give up.
		Frames(10);
		Assert.Equal("NO LOCATION FOUND", Text(search, "CurrentLocationLabel"));
		Assert.True(Child(search, "CautionContinueButton").active);
		Assert.False(Child(search, "ContinueButton").active || location.IsLeaderboardValid());

		// Continuing without a fix takes the fallback, and its fun name shows once the ticker has
		// run.
		Click(search, "CautionContinueButton");
		Assert.Equal("We failed to find your GPS location. If you turn on GPS, we can tailor your experience to your location.", Text(search, "MessageLabel"));
		Assert.Equal("York", location.GetCampaignLocationName());
		Frames(10);
		Assert.Equal("The Minster", Text(search, "CurrentLocationLabel"));

		// The campaign location is cleared first, so York can only come from the random pick.
		location.SetCampaignLocation(0f, 0f, "");
		Click(search, "RandomButton");
		Assert.Equal("Your experience will be tailored around York", Text(search, "MessageLabel"));
		Assert.Equal("York", location.GetCampaignLocationName());

		// Cancelling a refresh keeps the location that was already chosen.
		Click(search, "RefreshButton");
		Assert.True(Child(search, "CancelButton").active);
		Click(search, "CancelButton");
		Assert.Equal("Your experience will be tailored around York", Text(search, "MessageLabel"));

		Input.location.SetFix(true, 53.8f, -1.5f);
		// With a fix now available, a refresh finds Leeds within two frames.
		Click(search, "RefreshButton");
		Frames(2);
		Assert.Equal("Your experience will be tailored around Leeds", Text(search, "MessageLabel"));

		// A cancelled leaderboard search leaves no leaderboard location.
		states.TransitionToNewScreen("LocationSearchScreen");
		Assert.True(location.IsLeaderboardValid());
		Click(search, "RefreshButton");
		Click(search, "CancelButton");
		Assert.False(location.IsLeaderboardValid());
		Assert.True(Child(search, "CautionContinueButton").active);
	}

	[Fact]
	public void LoadingScreenFadesInWithANewTipAroundEachLoadAndRegistersThePlayerOnce()
	{
		GameObject game = AddGame();
		LoadingScreen15 loading = LoadingScreen15.Instance();
		GameObject menu = Add("Menu");
		// LoadMission refuses a second load while one is in progress.
		Assert.True(FlowController.Instance().LoadMission());
		Assert.NotNull(loading.transform.Find("LoadingWidget"));
		Assert.False(FlowController.Instance().LoadMission());
		FramesUntil(() => Application.loadedLevelName == "Mission");
		// The level load destroys scene objects like Menu but keeps the game root, which is
		// checked at the end.
		Assert.True(menu == null);
		string tip = Text(loading, "MainTipText");
		Assert.Contains(tip, loading.m_tips);

		// Reaching the server gives the player a token, and the profile is written to disk.
		FramesUntil(() => R2Settings.PlayerToken() != "" && loading.IsFinishedFading());
		Assert.Null(loading.transform.Find("LoadingWidget"));
		Assert.True(File.Exists(Path.Combine(m_dataPath, "Profile.txt")));
		string token = R2Settings.PlayerToken();

		FlowController.Instance().LoadResultsScreen();
		FramesUntil(() => Application.loadedLevelName == "Results");
		// Each load picks a new tip.
		Assert.NotEqual(tip, Text(loading, "MainTipText"));
		FramesUntil(() => loading.IsFinishedFading());
		// The token is unchanged after the second load, so the player is registered only once.
		Assert.Equal(token, R2Settings.PlayerToken());
		Assert.True(game != null);
	}

	[Fact]
	public void IntroTextNamesThePlayerAndTheCampaignLocationEachTimeItShows()
	{
		ProfileManager profile = Add<ProfileManager>("Profile");
		Add<LocationController>("Location");
		PlayerLocationData location = Add<PlayerLocationData>("PlayerLocation");
		Frames(1);
		location.SetCampaignLocation(-1.5f, 53.8f, "Leeds");
		GameObject intro = Add("Intro");
		// The components are added while the object is inactive, so they all exist before it is
		// enabled.
		intro.active = false;
		UILabel label = intro.AddComponent<UILabel>();
		intro.AddComponent<UILabelTicker>();
		intro.AddComponent<MainStreetHordeText>();
		intro.active = true;
		// 150 frames give the ticker time to write out the whole text.
		Frames(150);
		Assert.StartsWith("Welcome General \"" + profile.GetPlayerName() + "\"\nAs head of", label.text);
		Assert.Contains("rioting on the streets of Leeds.", label.text);

		intro.active = false;
		location.SetCampaignLocation(-1.1f, 54f, "York");
		intro.active = true;
		Frames(150);
		Assert.Contains("streets of York.", label.text);
		// The text is rebuilt on each showing rather than appended, so only one welcome line
		// exists.
		Assert.Single(label.text.Split('\n'), line => line.StartsWith("Welcome"));

		// Without the location data the placeholder stands in.
		UnityEngine.Object.Destroy(location.gameObject);
		// Unity's Destroy takes effect at the end of the frame, so a frame is stepped before the
		// intro shows again.
		Frames(1);
		intro.active = false;
		intro.active = true;
		Frames(150);
		Assert.Contains("streets of LocationName.", label.text);
	}
}
