/*
 * Exercises the front-end mission control screens on a shared world that the constructor builds:
 * time data, the player's purse, the currency popups, and the yes/no and character dialogs. Tests
 * reach widgets by child name through Find, read their first UILabel with Text and press buttons
 * with Click, which sends OnClick. Many tests try a purchase twice. The first try has no funds, so
 * the matching currency popup opens; after the currency is awarded, the action completes and the
 * balance drops by the price.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionControlTests : SceneTest
{
	/// <summary>
	/// These dialog roots are kept so tests can read their labels and press their buttons.
	/// m_currency holds the two popup children that a purchase without funds turns on.
	/// </summary>
	GameObject m_yesNo, m_character;
	PlayerData15 m_player;
	GameObject m_currency;

	/// <summary>Each test's world: time, the player's purse, the currency popups and the dialogs.</summary>
	public MissionControlTests()
	{
		Add<AnalyticsTracker>("Analytics");
		Add<GameStateDataController>("GameState");
		// A doomsday time of 1000 is what the time accelerator later shows as 1000:00:00.
		Add<TimeData>("TimeData").SetDoomsdayTime(1000f);
		Add<FETimeManager>("FETimeManager");
		m_player = Add<PlayerData15>("PlayerData");
		Add<ZomberryParams>("ZomberryParams");
		m_currency = Add("Currency");
		// Both popups start hidden so a test can tell which one a failed purchase opened. The
		// controller is added only after both popups exist.
		Add("CreditsPopup", m_currency).active = false;
		Add("ZomberriesPopup", m_currency).active = false;
		m_currency.AddComponent<GameCurrencyController>();
		GameObject dialogs = Add("Dialogs");
		m_yesNo = DialogTests.AddYesNo(dialogs).gameObject;
		m_character = DialogTests.AddCharacter(dialogs).gameObject;
		// The manager goes on last, after both dialogs are children of its object.
		dialogs.AddComponent<DialogManager>();
	}

	static GameObject Find(GameObject root, string name)
	{
		return GameObjectUtils.FindChildGameObject(root.transform, name);
	}

	static string Text(GameObject root, string name)
	{
		// Reads the first UILabel under the named child, which may be the child itself or a label
		// inside a button.
		return Find(root, name).GetComponentInChildren<UILabel>().text;
	}

	static void Click(GameObject root, string name)
	{
		Find(root, name).SendMessage("OnClick");
	}

	/// <summary>
	/// Adds a zomberry purchase button with a Label child, which is where the tests read the price
	/// it shows.
	/// </summary>
	static ZomberriesButton AddZomberriesButton(GameObject parent)
	{
		ZomberriesButton button = Add<ZomberriesButton>("ZomberriesButton", parent);
		Add<UILabel>("Label", button.gameObject);
		return button;
	}

	[Fact]
	public void MessagesButtonCountsAndShowsTheNewestFirstUntilNoneRemain()
	{
		MessageData messages = Add<MessageData>("Messages");
		UIButtonMessage button = Add<UIButtonMessage>("MessagesButton");
		UILabel count = Add<UILabel>("Count", button.gameObject);
		button.gameObject.AddComponent<ShowMessagesButton>();
		Frames(1);
		Assert.Equal("0", count.text);
		Assert.False(button.enabled);

		// The second message added is shown first. The go-to button reads Next while another
		// message remains and Continue on the last one.
		messages.AddMessage("Supplies landed");
		messages.AddMessage("Squad ready");
		Frames(1);
		Assert.Equal("2", count.text);
		Assert.True(button.enabled);
		button.SendMessage("OnClick");
		Assert.Equal("Squad ready", Text(m_character, "MessageLabel"));
		Assert.Equal("Next", Text(m_character, "GotoButton"));
		Click(m_character, "GotoButton");
		Frames(1);
		Assert.Equal("Supplies landed", Text(m_character, "MessageLabel"));
		Assert.Equal("Continue", Text(m_character, "GotoButton"));
		Click(m_character, "GotoButton");
		// Two frames let the dialog close and let the button count back to zero and disable
		// itself.
		Frames(2);
		Assert.False(DialogManager.Instance().IsShowing());
		Assert.Equal("0", count.text);
		Assert.False(button.enabled);
	}

	[Fact]
	public void BuildButtonOpensTheBuildScreenAndAPaidBuildFinishesAtOnce()
	{
		GameObject frontEnd = Add("FrontEnd");
		Add("MissionScreen", frontEnd);
		// Only MissionScreen starts active, and the build click is expected to switch to
		// BuildScreen.
		Add("BuildScreen", frontEnd).active = false;
		frontEnd.AddComponent<FrontEndStateController>();
		GlobeLocationData kabul = GlobeTests.Locations("Kabul")[0];
		GlobeTowerLocationData site = kabul.gameObject.AddComponent<GlobeTowerLocationData>();
		TowerLocationDataController towers = Add<TowerLocationDataController>("Towers");
		GameObject widget = Add("BuildButtonWidget");
		Add("BuildButton_Available", widget);
		GameObject building = Add("BuildButton_Building", widget);
		UILabel eta = Add<UILabel>("ETALabel", building);
		ZomberriesButton finish = AddZomberriesButton(building);
		widget.AddComponent<BuildButtonWidget>();
		Assert.False(building.active);

		widget.SendMessage("OnBuildClicked");
		Assert.True(FrontEndStateController.Instance().IsAtScreen("BuildScreen"));

		GameObject outpost = Engine.NewAsset("Outpost");
		outpost.AddComponent<GlobeTowerData>();
		// Starting a build makes the Building state visible on the next frame, with a four-hour
		// ETA and a finish price of 10 zomberries.
		towers.StartBuild(kabul.GetID(), outpost);
		Frames(1);
		Assert.True(building.active);
		Assert.Equal("04:00:00", eta.text);
		Assert.Equal("10", Text(finish.gameObject, "Label"));
		// With no zomberries, the finish click only opens the zomberries popup, and the build
		// keeps running.
		finish.SendMessage("OnClick");
		Assert.True(Find(m_currency, "ZomberriesPopup").active);
		Assert.True(towers.IsBuilding());

		// With 12 zomberries awarded, the 10-zomberry finish leaves 2, ends the build and places
		// the tower at the Kabul site.
		m_player.AwardZomberries(12, "test");
		finish.SendMessage("OnClick");
		Assert.Equal(2, m_player.GetNumZomberries());
		Assert.False(towers.IsBuilding());
		Assert.Equal(kabul.GetID(), site.GetTower().GetLocationID());
		Frames(1);
		Assert.False(building.active);
	}

	[Fact]
	public void TimeAcceleratorRunsWhileHeldAndTheEmptyBarIsRefilledForZomberries()
	{
		GameObject audio = Add("Audio");
		// The audio object is inactive while the manager is added, so its m_clips are assigned
		// before the object turns on. The TimeBar clip is the sound the test checks while
		// acceleration runs.
		audio.active = false;
		audio.AddComponent<GeneralAudioManager>().m_clips = new[] { new AudioClip("TimeBar", 2f) };
		audio.active = true;
		AudioSource timeBarSound = audio.GetComponent<AudioSource>();
		TimeData time = TimeData.Instance();
		GameObject widget = Add("TimeAccelerator");
		Add<UILabel>("TimeLabel", widget);
		UISlider bar = Add<UISlider>("TimeBar", widget);
		GameObject on = Add("AccelerationOnState", widget);
		GameObject off = Add("AccelerationOffState", widget);
		GameObject replenish = Add("ReplenishState", widget);
		UILabel replenishTime = Add<UILabel>("ReplenishLabel", replenish);
		ZomberriesButton refill = AddZomberriesButton(replenish);
		widget.AddComponent<TimeAcceleratorWidget>();
		Frames(1);
		Assert.Equal("1000:00:00", Text(widget, "TimeLabel"));
		Assert.True(off.active && !on.active && !replenish.active);

		// Holding the press with 10-second frames spends the acceleration. The sound plays while
		// it runs. After four such frames none is left, the sound stops, and the replenish state
		// shows a 15-minute wait and a price of 5.
		widget.SendMessage("OnPress", true);
		Frames(1, 10f);
		Assert.True(on.active && !off.active);
		Assert.True(timeBarSound.isPlaying);
		Frames(3, 10f);
		Assert.False(time.IsTimeAccelerationAvailable());
		Assert.True(off.active && replenish.active);
		Assert.False(timeBarSound.isPlaying);
		Assert.Equal("00:15:00", replenishTime.text);
		Assert.Equal("5", Text(refill.gameObject, "Label"));

		// A new press while the bar is empty asks through the yes/no dialog. Answering Yes without
		// zomberries only opens the popup and refills nothing.
		widget.SendMessage("OnPress", false);
		widget.SendMessage("OnPress", true);
		Click(m_yesNo, "YesButton");
		Assert.True(Find(m_currency, "ZomberriesPopup").active);
		Assert.False(time.IsTimeAccelerationAvailable());
		// With 10 zomberries awarded, Yes buys a full refill of 1 for 5, leaving 5, and the
		// replenish state hides on the next frame.
		m_player.AwardZomberries(10, "test");
		widget.SendMessage("OnPress", true);
		Click(m_yesNo, "YesButton");
		Assert.Equal(1f, time.GetAvailableTimeAcceleration());
		Frames(1);
		Assert.False(replenish.active);

		// The bar is drained again, and clicking the replenish button spends the remaining 5
		// zomberries and restores the full amount. The slider is expected back at 1 after twenty
		// frames.
		widget.SendMessage("OnPress", true);
		Frames(4, 10f);
		refill.SendMessage("OnClick");
		Assert.Equal(0, m_player.GetNumZomberries());
		Assert.Equal(1f, time.GetAvailableTimeAcceleration());
		Frames(20);
		Assert.Equal(1f, bar.sliderValue);
	}

	/// <summary>
	/// Builds the side mission dialog with every label it fills, its two state objects and a
	/// rewards widget. The node test also uses it, parenting it under the dialog manager.
	/// </summary>
	internal static SideMissionDetailsDialog AddSideMissionDialog(GameObject parent)
	{
		GameObject go = Add("SideMissionDialog", parent);
		foreach (string child in new[] { "CanAcceptState", "ViewOnlyState", "TimeLabel", "LocationLabel", "BriefingLabel" })
			Add<UILabel>(child, go);
		GameObject rewards = Add("Rewards", go);
		foreach (string label in new[] { "CreditsLabel", "ResearchPointsLabel", "ZomberriesLabel" })
			Add<UILabel>(label, rewards);
		rewards.AddComponent<MissionRewardsDetailsWidget>();
		return go.AddComponent<SideMissionDetailsDialog>();
	}

	[Fact]
	public void SideMissionDialogShowsTheContractAndTurnsViewOnlyWhenItRunsOutUnassigned()
	{
		GlobeLocationData lagos = GlobeTests.Locations("Lagos")[0];
		lagos.m_sideMissionID = 0;
		lagos.m_helicopterID = 2;
		GlobeSideMissionData mission = GlobeTests.SideMission(0);
		mission.m_rewards.m_credits = 1500;
		// Ten seconds remaining shows as 00:00:10, and 1500 credits show with a thousands
		// separator.
		mission.m_remainingTime = 10f;
		SideMissionDetailsDialog dialog = AddSideMissionDialog(null);
		GameObject go = dialog.gameObject, accept = Find(go, "CanAcceptState"), viewOnly = Find(go, "ViewOnlyState");
		List<bool> answers = new List<bool>();

		// Each answer the dialog reports is appended to answers: true for accept, false for
		// cancel.
		dialog.Init(lagos, answers.Add);
		Frames(1);
		Assert.Equal("LAGOS", Text(go, "LocationLabel"));
		Assert.Equal("Escort the scientists out.", Text(go, "BriefingLabel"));
		Assert.Equal("1,500", Text(go, "CreditsLabel"));
		Assert.Equal("00:00:10", Text(go, "TimeLabel"));
		Assert.True(accept.active && !viewOnly.active);
		dialog.SendMessage("OnAcceptClicked");
		Assert.False(go.active);
		Assert.Equal(new[] { true }, answers);

		go.SetActiveRecursively(true);
		dialog.Init(lagos, answers.Add);
		// Enough frames pass for the remaining time to reach zero, yet the dialog stays acceptable
		// while helicopter 2 is assigned. Clearing that assignment turns the dialog view-only on
		// the next frame.
		Frames(101);
		Assert.True(accept.active);
		lagos.m_helicopterID = -1;
		Frames(1);
		Assert.True(viewOnly.active && !accept.active);
		Assert.Equal("00:00:00", Text(go, "TimeLabel"));
		dialog.SendMessage("OnCancelClicked");
		Assert.Equal(new[] { true, false }, answers);

		go.SetActiveRecursively(true);
		// A null callback opens the dialog view-only straight away, and Continue closes it.
		dialog.Init(lagos, null);
		Assert.True(viewOnly.active && !accept.active);
		dialog.SendMessage("OnContinueClicked");
		Assert.False(go.active);
	}

	/// <summary>
	/// Adds a helicopter equipment entry whose data prefab carries the display name and capacity. A
	/// cost of 0 is shown as ASSIGN rather than as a price.
	/// </summary>
	static Equipment AddHelicopter(string name, GameObject parent, int cost, int capacity)
	{
		Equipment equipment = Add<Equipment>(name, parent);
		equipment.m_type = Equipment.eType.HELICOPTER;
		equipment.m_cost = cost;
		HelicopterData prefab = Engine.NewAsset(name + "Data").AddComponent<HelicopterData>();
		prefab.m_niceName = name;
		prefab.m_capacity = capacity;
		equipment.gameObject.AddComponent<HelicopterEquipment>().m_helicopterDataPrefab = prefab.gameObject;
		return equipment;
	}

	[Fact]
	public void HelicopterEntryBuysForAnEmptyOutpostAndReplacesWithTheTradeIn()
	{
		Add<SoldierRoster>("SoldierRoster");
		Add<HelicopterDataController>("Helicopters");
		GameObject database = Add("EquipmentDatabase");
		Equipment littlebird = AddHelicopter("Littlebird", database, 0, 0);
		Equipment huey = AddHelicopter("Huey", database, 450, 4);
		database.AddComponent<EquipmentDatabase>();
		GlobeOutPostTowerData outpost = Add<GlobeTowerData>("Tower", GlobeTests.Locations("Outpost")[0].gameObject).gameObject.AddComponent<GlobeOutPostTowerData>();
		GameObject frontEnd = Add("FrontEnd");
		foreach (string screen in new[] { "MissionScreen", "HelicopterSelectScreen", "SquadSelectScreen", "OutPostControlScreen" })
			Add(screen, frontEnd).active = screen == "MissionScreen";
		FrontEndStateController screens = frontEnd.AddComponent<FrontEndStateController>();
		// The select screen is pushed over MissionScreen, and the outpost's tower becomes the
		// selected tower that the entry buys for.
		screens.PushScreen("HelicopterSelectScreen");
		screens.SetSelectedTower(outpost.GetComponent<GlobeTowerData>());
		GameObject go = Add("Entry");
		Add<UILabel>("NameLabel", go);
		Add<UILabel>("CostLabel", go);
		GameObject buy = Add("BuyButton", go);
		GameObject stats = Add("Stats", go);
		Add<UILabel>("CapacityLabel", stats);
		foreach (string slider in new[] { "MaxFirepowerSlider", "CurrentFirepowerSlider", "MaxFuelSlider" })
			Add<UISlider>(slider, stats);
		stats.AddComponent<HelicopterStatsWidget>();
		HelicopterSelectListItem item = go.AddComponent<HelicopterSelectListItem>();
		Frames(1);

		item.SetHelicopter(littlebird.GetComponent<HelicopterEquipment>().m_helicopterDataPrefab.GetComponent<HelicopterData>(), littlebird, false);
		Assert.Equal("Littlebird", Text(go, "NameLabel"));
		Assert.Equal("ASSIGN", Text(go, "CostLabel"));
		Assert.Equal("0", Text(go, "CapacityLabel"));
		// With the outpost empty, the free helicopter is assigned without a dialog, and the front
		// end moves on to the outpost control screen.
		item.SendMessage("OnBuyClicked");
		Assert.Equal("Littlebird", outpost.GetHelicopter().GetEquipmentID());
		// A soldier is placed on the outpost's helicopter, which later shows as used capacity.
		SoldierRoster.Instance().CreateNewSoldier("Smith", 1, -1).m_helicopterID = outpost.GetHelicopter().GetID();
		Assert.True(screens.IsAtScreen("OutPostControlScreen"));

		item.SetHelicopter(huey.GetComponent<HelicopterEquipment>().m_helicopterDataPrefab.GetComponent<HelicopterData>(), huey, false);
		Assert.Equal("450", Text(go, "CostLabel"));
		Assert.Equal("4", Text(go, "CapacityLabel"));
		// Without enough credits the credits popup opens, and no confirmation dialog is shown.
		item.SendMessage("OnBuyClicked");
		Assert.True(Find(m_currency, "CreditsPopup").active);
		Assert.False(DialogManager.Instance().IsShowing());

		// Once the player can afford it, a helicopter already on the outpost makes the buy ask for
		// confirmation with the price quoted. No returns to the mission screen beneath; Yes
		// charges the player, swaps the helicopter and moves to squad select.
		m_player.AwardCredits(445);
		item.SendMessage("OnBuyClicked");
		Assert.Equal("Are you sure you want to replace the current helicopter for $10?", Text(m_yesNo, "MessageLabel"));
		Click(m_yesNo, "NoButton");
		Assert.True(screens.IsAtScreen("MissionScreen"));
		item.SendMessage("OnBuyClicked");
		Click(m_yesNo, "YesButton");
		Assert.Equal(5, m_player.GetNumCredits());
		Assert.Equal("Huey", outpost.GetHelicopter().GetEquipmentID());
		// There is still one helicopter: the old one is replaced, not kept alongside the new one.
		Assert.Equal(1, HelicopterDataController.Instance().GetNumHelicopters());
		Assert.True(screens.IsAtScreen("SquadSelectScreen"));

		// Shown as the outpost's own helicopter, the entry hides its buy button and shows used
		// over total capacity, counting the soldier assigned earlier.
		item.SetHelicopter(outpost.GetHelicopter(), huey, true);
		Assert.False(buy.active);
		Assert.Equal("1/4", Text(go, "CapacityLabel"));
	}

	/// <summary>
	/// These are set by AddMissionControl and shared by the mission screen tests.
	/// </summary>
	MissionScreen m_screen;
	FrontEndStateController m_screens;

	/// <summary>The mission screen over the globe's locations.</summary>
	GlobeLocationData[] AddMissionControl(params string[] names)
	{
		// The singletons and the named locations come first. MissionScreen and
		// FrontEndStateController go on only after every child screen and label exists.
		Add<MusicManager>("Music");
		Add<PettyData>("PettyData");
		Add<InGameProgressionData>("Progression");
		Add<HelicopterDataController>("Helicopters");
		GlobeLocationData[] locations = GlobeTests.Locations(names);
		Add<OutbreakDataController>("Outbreaks");
		// The globe camera gets a fresh grid object. The narrative director's only tutorial
		// message is Tip, which the first screen test later expects to see.
		GlobeTests.GlobeCamera().m_grid = Add("Grid");
		Add<FENarrativeDirector>("Narrative").m_tutorialMessages = new[] { "Tip" };
		GameObject frontEnd = Add("FrontEnd");
		GameObject screen = Add("MissionScreen", frontEnd);
		Add("OutbreakButton", screen);
		Add("ResearchAvailableState", screen);
		Add<UILabel>("MissionLabel", screen);
		foreach (string other in new[] { "HelicopterSelectScreen", "OutPostControlScreen" })
			Add(other, frontEnd).active = false;
		m_screen = screen.AddComponent<MissionScreen>();
		m_screens = frontEnd.AddComponent<FrontEndStateController>();
		return locations;
	}

	/// <summary>
	/// Lets three one-second frames pass so a pending character message can appear, then returns
	/// its text.
	/// </summary>
	string Said()
	{
		Frames(3, 1f);
		return Text(m_character, "MessageLabel");
	}

	[Fact]
	public void MissionScreenStartsTimeShowsTheBadgeAndPacesItsMessages()
	{
		GlobeLocationData lima = AddMissionControl("Lima")[0];
		Add<ResearchParams>("ResearchParams");
		Equipment m4 = Add<Equipment>("M4", Add("EquipmentDatabase"));
		GameObject tree = Add("Tree", m4.gameObject);
		Add<Researchable>("Damage", tree).m_itemToResearch = Add("Damage");
		tree.AddComponent<ResearchTree15>();
		m4.transform.parent.gameObject.AddComponent<EquipmentDatabase>();
		GameObject badge = Find(m_screen.gameObject, "ResearchAvailableState");
		// Time management starts switched off so the test can see a transition to MissionScreen
		// turn it back on.
		FETimeManager.Instance().enabled = false;
		Frames(1, 0f);
		m_screens.TransitionToNewScreen("MissionScreen");
		Assert.True(FETimeManager.Instance().enabled);
		Assert.Equal("MISSION CONTROL", Text(m_screen.gameObject, "MissionLabel"));
		Assert.False(badge.active);
		// Fifty research points plus a researchable item make the badge show on the next
		// transition, and tutorial mode hides it again.
		m_player.AwardResearchPoints(50);
		m_screens.TransitionToNewScreen("MissionScreen");
		Assert.True(badge.active);
		GameStateDataController.Instance().m_tutorial = true;
		m_screens.TransitionToNewScreen("MissionScreen");
		Assert.False(badge.active);

		// After a failed mission, no dialog appears within four seconds. The support message
		// follows within the next few seconds, and once closed it does not return over twenty
		// more.
		InGameProgressionData.Instance().MissionFailed();
		Frames(4, 1f);
		Assert.False(DialogManager.Instance().IsShowing());
		Frames(1, 1f);
		Assert.StartsWith("If you need extra support", Said());
		DialogManager.Instance().CloseAll();
		Frames(20, 1f);
		Assert.False(DialogManager.Instance().IsShowing());
		// An outbreaking location holds back messages. After the outbreak clears and the screen is
		// re-entered, the next message is Tip, and the elite soldier reminder is recorded as
		// shown.
		lima.m_isOutbreaking = true;
		Frames(10, 1f);
		Assert.False(DialogManager.Instance().IsShowing());
		lima.m_isOutbreaking = false;
		m_screens.TransitionToNewScreen("MissionScreen");
		Frames(4, 1f);
		Assert.False(DialogManager.Instance().IsShowing());
		Assert.Equal("Tip", Said());
		Assert.True(PettyData.Instance().m_shownEliteSolderIAPReminder);
	}

	[Fact]
	public void OutbreakButtonCyclesTheOutbreaksAndTheTitleNamesTheOneInView()
	{
		GlobeLocationData[] cities = AddMissionControl("Lima", "Oslo");
		GameObject button = Find(m_screen.gameObject, "OutbreakButton");
		// Runs the given number of default frames, then returns the mission label, which reads
		// MISSION CONTROL or the name of an outbreak location.
		System.Func<int, string> title = frames => { Frames(frames); return Text(m_screen.gameObject, "MissionLabel"); };
		Frames(1);
		Assert.False(button.active);
		cities[0].m_isOutbreaking = cities[1].m_isOutbreaking = true;
		Frames(1);
		Assert.True(button.active);
		// Each click moves to the next outbreak, wrapping from Oslo back to Lima. After the move
		// to Oslo, the label reads MISSION CONTROL for a frame and names Oslo only fifteen frames
		// later.
		m_screen.SendMessage("OnOutbreakButtonClicked");
		Assert.Equal("Lima", title(1));
		m_screen.SendMessage("OnOutbreakButtonClicked");
		Assert.Equal("MISSION CONTROL", title(1));
		Assert.Equal("Oslo", title(15));
		m_screen.SendMessage("OnOutbreakButtonClicked");
		Assert.Equal("Lima", title(15));
		// Clearing both outbreaks restores the default title and hides the button within one
		// frame.
		cities[0].m_isOutbreaking = cities[1].m_isOutbreaking = false;
		Assert.Equal("MISSION CONTROL", title(1));
		Assert.False(button.active);
	}

	[Fact]
	public void MissionScreenNodesOpenTheirDialogOrScreenAndDemolishRemovesTheTower()
	{
		GlobeLocationData[] cities = AddMissionControl("Outpost", "Paris", "Rome", "Lima");
		// The side mission dialog is parented under the dialog manager and stays hidden until a
		// side mission node opens it.
		AddSideMissionDialog(DialogManager.Instance().gameObject).gameObject.active = false;
		GlobeTests.SideMission(1);
		cities[0].gameObject.AddComponent<GlobeTowerLocationData>();
		Add<TowerLocationDataController>("Towers");
		GlobeTowerData tower = Add<GlobeTowerData>("Tower", cities[0].gameObject);
		tower.gameObject.AddComponent<GlobeOutPostTowerData>();
		cities[1].m_sideMissionID = 0;
		cities[2].m_isProtectionMission = true;
		cities[3].m_infectionLevel = 0.5f;

		// An outpost without a helicopter leads to helicopter selection with its tower selected.
		// Once a helicopter exists, the same node opens outpost control instead.
		m_screen.SendMessage("OnOutpostNodeSelected", cities[0]);
		Assert.True(m_screens.IsAtScreen("HelicopterSelectScreen"));
		Assert.Equal(tower, m_screens.GetSelectedTower());
		m_screens.PopScreen();
		GameObject prefab = Engine.NewAsset("Huey");
		prefab.AddComponent<HelicopterData>();
		HelicopterData huey = HelicopterDataController.Instance().CreateHelicopter(prefab, "Huey", 0);
		m_screen.SendMessage("OnOutpostNodeSelected", cities[0]);
		Assert.True(m_screens.IsAtScreen("OutPostControlScreen"));
		m_screens.PopScreen();
		// The selection is reset to -1 so the test can show that a helicopter already at Paris
		// makes the node select a location rather than open the dialog.
		m_screens.SetSelectedLocation(-1);
		huey.m_locationID = 1;
		huey.m_currentCoords = cities[1].GetCoords();
		cities[1].m_helicopterID = huey.GetID();
		m_screen.SendMessage("OnSideMissionNodeSelected", cities[1]);
		Assert.Equal(0, m_screens.GetSelectedLocation());
		m_screens.PopScreen();
		// With no helicopter there, the node opens the side mission dialog instead.
		cities[1].m_helicopterID = -1;
		m_screen.SendMessage("OnSideMissionNodeSelected", cities[1]);
		Assert.True(Find(DialogManager.Instance().gameObject, "SideMissionDialog").active);
		DialogManager.Instance().CloseAll();

		// Protected nodes and infected nodes on protection missions report as strategic locations.
		// Other infected or plain nodes report as ground reports, each read through Said.
		m_screen.SendMessage("OnProtectedNodeSelected", cities[2]);
		Assert.StartsWith("Strategic Location Rome", Said());
		m_screen.SendMessage("OnInfectedNodeSelected", cities[3]);
		Assert.StartsWith("Ground report from Lima", Said());
		cities[3].m_isProtectionMission = true;
		m_screen.SendMessage("OnInfectedNodeSelected", cities[3]);
		Assert.StartsWith("Strategic Location Lima", Said());
		m_screen.SendMessage("OnLocationNodeSelected", cities[1]);
		Assert.StartsWith("Ground report from Paris", Said());
		m_screen.SendMessage("OnDamagedTowerSelected", tower);
		Assert.Equal("This tower is damaged. We need to get a squad there to fix it", Said());
		DialogManager.Instance().CloseAll();

		// Declining the demolish keeps the tower, and confirming it removes the tower from the
		// location by the next frame.
		m_screen.SendMessage("ConfimDemolishTurret", false);
		Frames(1);
		Assert.Equal(tower, cities[0].GetComponent<GlobeTowerLocationData>().GetTower());
		m_screen.SendMessage("ConfimDemolishTurret", true);
		Frames(1);
		Assert.Null(cities[0].GetComponent<GlobeTowerLocationData>().GetTower());
	}
}
