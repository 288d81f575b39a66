/*
 * Builds a complete front-end scene by hand, runs it through a scripted session and prints what
 * the player would see after each step. Main gives each run a fresh temporary data folder, resets
 * Engine onto it, seeds Unity's random generator and starts R2Server. Session creates the
 * singletons, globe, equipment, profile, dialogs and screens in the order their components need,
 * then steps frames and feeds clicks and keys. Report reads labels back through the Find and Text
 * helpers, using the roots kept in the static fields. The finally block stops the server and
 * deletes the folder even when the session throws.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the engine's part for the front end: builds the objects its scene holds (the game's
/// singletons and data, the globe, the dialogs and the screens), adds the game's components, starts
/// the server stand-in, runs frames, presses keys and buttons as the phone and NGUI would, and
/// prints what the labels and dialogs show after each step.
/// </summary>
static class Program
{
	/// <summary>
	/// Report and BusyText search beneath these roots, so Session must set all four before its
	/// first Report.
	/// </summary>
	static GameObject s_missionScreen, s_dialogs, s_currency, s_busy;

	static void Main()
	{
		// The GUID in N format is 32 hex digits with no hyphens, so each run gets a new, empty
		// folder and shares no saved files with earlier runs.
		string data = Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Engine.Reset(data);
		// A fixed seed makes any UnityEngine.Random draws repeat from run to run, so the printed
		// output repeats too.
		UnityEngine.Random.InitState(1);
		string server = R2Server.Start();
		try
		{
			Session(server);
		}
		finally
		{
			R2Server.Stop();
			Directory.Delete(data, true);
		}
	}

	/// <summary>
	/// Order matters throughout: each Add attaches its component at once, so a controller is added
	/// only after the children it reads exist, the equipment exists before the profile, and the
	/// screens are already inactive when FrontEndStateController is added.
	/// </summary>
	static void Session(string server)
	{
		// The game's singletons and data.
		Add<R2Settings>("R2Settings").m_serverURL = server;
		foreach (Type type in new[] { typeof(AnalyticsTracker), typeof(GameStateDataController), typeof(ExtractionData), typeof(PettyData),
			typeof(InGameProgressionData), typeof(TimeData), typeof(FETimeManager), typeof(PlayerData15), typeof(ZomberryParams),
			typeof(ResearchParams), typeof(InAppPurchaseParams), typeof(InventoryParams), typeof(PlayerInventory), typeof(Purchases),
			typeof(MusicManager), typeof(GooglePlayStore), typeof(BackController), typeof(SoldierRoster), typeof(HelicopterDataController) })
			Add(type.Name).AddComponent(type);
		// In Unity, Awake on a component added to an inactive object waits until the object is
		// activated, so deactivating first lets m_clips be filled before GeneralAudioManager
		// starts; the credits pack below uses the same step for m_productID.
		GameObject audio = Add("Audio");
		audio.active = false;
		audio.AddComponent<GeneralAudioManager>().m_clips = new[] { new AudioClip("TimeBar", 2f) };
		audio.active = true;

		// The globe: five cities joined by routes, an outpost among them, and a contract on offer.
		GameObject lines = Add("InfectionLines");
		foreach (string mesh in new[] { "Uninfected", "Infected", "Dying" })
			Add<MeshFilter>(mesh, lines).gameObject.AddComponent<MeshRenderer>();
		lines.AddComponent<GlobeInfectionLineRenderer>();
		GameObject globeData = Add("GlobeData");
		string[] names = { "London", "Paris", "Rome", "Cairo", "Oslo" };
		GlobeLocationData[] cities = new GlobeLocationData[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			cities[i] = Add<GlobeLocationData>(names[i], globeData);
			cities[i].m_locationName = names[i];
			// The cities sit on a horizontal circle of radius 2160 about the origin, 30 degrees
			// apart: London (i = 0) is at (0, 0, 2160) and Paris at about (1080, 0, 1871).
			cities[i].transform.position = Quaternion.Euler(0, i * 30, 0) * Vector3.forward * 2160f;
		}
		// Each of these cities gets a different state, giving the globe one side mission (Paris),
		// one waiting outbreak (Rome) and one half-infected protection mission (Cairo).
		cities[1].m_sideMissionID = 0;
		cities[2].m_isOutbreakWaiting = true;
		cities[3].m_infectionLevel = 0.5f;
		cities[3].m_isProtectionMission = true;
		cities[3].m_protectionMissionTime = 7200f;
		globeData.AddComponent<GlobeDataController>();
		// Routes join neighbours only, so five cities get four links (London-Paris up to
		// Cairo-Oslo); the links sit at the scene root, not under GlobeData.
		for (int i = 1; i < names.Length; i++)
		{
			GlobeLocationLink link = Add<GlobeLocationLink>(names[i - 1] + "-" + names[i]);
			link.m_locationA = cities[i - 1];
			link.m_locationB = cities[i];
		}
		// The outpost is a child of Oslo and carries GlobeTowerData and GlobeOutPostTowerData
		// together; Oslo itself gets GlobeTowerLocationData.
		GlobeOutPostTowerData outpost = Add<GlobeTowerData>("Outpost", cities[4].gameObject).gameObject.AddComponent<GlobeOutPostTowerData>();
		cities[4].gameObject.AddComponent<GlobeTowerLocationData>();
		GlobeSideMissionData contract = Add<GlobeSideMissionData>("Escort", Add("SideMissions"));
		contract.m_description = "Escort the scientists out of Paris.";
		contract.m_locationID = 1;
		contract.m_remainingTime = 36000f;
		contract.transform.parent.gameObject.AddComponent<GlobeSideMissionDataController>();
		foreach (Type type in new[] { typeof(OutbreakDataController), typeof(GlobeProtectionMissionDataController), typeof(Globe) })
			Add(type.Name).AddComponent(type);
		Add<GlobeController>("GlobeCamera").m_grid = Add("Grid");
		Add<FENarrativeDirector>("Narrative").m_tutorialMessages = new[] { "Tap a city to see its ground report." };

		// Equipment: the free M4 with its research tree (Damage, then Accuracy, and the M16's unlock), and the Huey.
		GameObject database = Add("EquipmentDatabase");
		// The M4 costs 0 research points and the M16 500; the M16 is reachable only as the item of
		// the M4 tree's UnlockM16 node.
		Equipment m4 = AddEquipment("M4", database, Equipment.eType.PRIMARY, 0);
		GameObject tree = Add("Tree", m4.gameObject);
		Researchable damage = Add<Researchable>("Damage", tree);
		damage.m_itemToResearch = Add("Damage");
		Add<Researchable>("Accuracy", damage.gameObject).m_itemToResearch = Add("Accuracy");
		GameObject unlock = Add("UnlockM16", tree);
		Add("Tree", AddEquipment("M16", unlock, Equipment.eType.PRIMARY, 500).gameObject).AddComponent<ResearchTree15>();
		// GetChild(0) is the M16, the only child of UnlockM16.
		unlock.AddComponent<Researchable>().m_itemToResearch = unlock.transform.GetChild(0).gameObject;
		tree.AddComponent<ResearchTree15>();
		Equipment huey = AddEquipment("Huey", database, Equipment.eType.HELICOPTER, 0);
		// HelicopterDataController.CreateHelicopter instantiates this prefab and reads
		// HelicopterData from the copy, so the prefab must carry that component, which is added
		// next.
		huey.gameObject.AddComponent<HelicopterEquipment>().m_helicopterDataPrefab = Engine.NewAsset("HueyData");
		huey.GetComponent<HelicopterEquipment>().m_helicopterDataPrefab.AddComponent<HelicopterData>().m_niceName = "Huey";
		database.AddComponent<EquipmentDatabase>();

		// The profile is loaded after the equipment registers, and the server is asked after it is loaded.
		Add<ProfileManager>("Profile");
		Add<GetServerUpdates>("ServerUpdates").m_serverUrl = server + "updates";

		// The dialogs (yes/no and character), the currency popups (the credits one holds a credits pack) and the store's busy overlay.
		s_dialogs = Add("DialogManager");
		YesNo(s_dialogs);
		Character(s_dialogs);
		s_dialogs.AddComponent<DialogManager>();
		s_currency = Add("GameCurrency");
		foreach (string popup in new[] { "CreditsPopup", "ResearchPointsPopup", "ZomberriesPopup" })
			Add(popup, s_currency);
		GameObject pack = Add("CreditsPack2", Find(s_currency, "CreditsPopup"));
		Button("Button", pack, pack, "OnBuyWithMoneyClicked").AddComponent<UILabel>();
		pack.active = false;
		pack.AddComponent<IAPCreditsWidget>().m_productID = Purchases.eProduct.CREDITS_PACK_2;
		pack.active = true;
		s_currency.AddComponent<GameCurrencyController>().CloseAll();
		BusyDialog busy = Add<BusyDialog>("BusyDialogs");
		busy.m_widgetPrefab = Engine.NewAsset("BusyWidget");
		Add("Spinner", Add<UILabel>("BusyDialog", busy.m_widgetPrefab).gameObject);
		Add("IAPTransactionSuccess", busy.m_widgetPrefab);
		s_busy = busy.gameObject;

		// The screens; the mission screen with its title, badge, battle log, quick links, time accelerator and credits button.
		GameObject frontEnd = Add("FrontEnd");
		s_missionScreen = Add("MissionScreen", frontEnd);
		Add("OutbreakButton", s_missionScreen);
		Add("ResearchAvailableState", s_missionScreen);
		Add<UILabel>("MissionLabel", s_missionScreen);
		GameObject log = Add("BattleLog", s_missionScreen);
		Add<UILabel>("BattleLogLabel", log).gameObject.AddComponent<UILabelTicker>();
		Add<UILabel>("TimeLabel", log);
		Add("ButtonView", log);
		Character(log);
		log.AddComponent<BattleLogWidget>();
		foreach (Type type in new[] { typeof(PotentialOutbreakQuickLinkWidget), typeof(ProtectMissionQuickLinkWidget), typeof(SideMissionQuickLinkWidget),
			typeof(HelicopterQuickLinkWidget), typeof(UpgradeQuickLinkWidget) })
		{
			// Each quick link object is named after its type without "Widget", e.g.
			// PotentialOutbreakQuickLink, which is the name the click and Report look up.
			GameObject link = Add(type.Name.Replace("Widget", ""), s_missionScreen);
			Add<UILabel>("MessageCounterLabel", link);
			link.AddComponent(type);
		}
		GameObject accelerator = Add("TimeAccelerator", s_missionScreen);
		Add<UILabel>("TimeLabel", accelerator);
		Add<UISlider>("TimeBar", accelerator);
		Add("AccelerationOnState", accelerator);
		Add("AccelerationOffState", accelerator);
		GameObject replenish = Add("ReplenishState", accelerator);
		Add<UILabel>("ReplenishLabel", replenish);
		Add<UILabel>("Label", Add<ZomberriesButton>("ZomberriesButton", replenish).gameObject);
		accelerator.AddComponent<TimeAcceleratorWidget>();
		Button("CreditsButton", s_missionScreen, s_currency, "ShowConfirmCreditsPurchase");
		s_missionScreen.AddComponent<MissionScreen>();
		// All screens start inactive, so FrontEndStateController's Awake finds no active child and
		// starts with no current screen; the first TransitionToNewScreen then sends no away
		// messages.
		s_missionScreen.SetActiveRecursively(false);
		foreach (string screen in new[] { "OutPostControlScreen", "HelicopterSelectScreen", "SoldierTrainingScreen", "GunInfoScreen", "ResearchTreeScreen", "LeaderboardScreen" })
			Add(screen, frontEnd).active = false;
		FrontEndStateController screens = frontEnd.AddComponent<FrontEndStateController>();

		// The first frame loads the profile: the data folder is new, so it starts afresh.
		Engine.Step(0.1f);
		// Waits for the server's report for at most 200 rounds of 10 ms, about two seconds,
		// stepping zero-length frames so game time does not move while waiting.
		for (int i = 0; i < 200 && R2Server.LastReport() == null; i++)
		{
			Thread.Sleep(10);
			Engine.Step(0f);
		}
		Console.WriteLine("Profile loaded: a new player, " + ProfileManager.Instance().GetPlayerName() + ", with " + PlayerData15.Instance().GetNumCredits()
			+ " credits; the server has the device report from " + R2Server.LastReport()["player_name"] + " and no grants for it");

		// The new player's squad at the outpost, and the stage begins on the mission screen, as the
		// location search screen starts it once the player has chosen where to play.
		outpost.CreateHelicopter(huey);
		// An id of -1 takes the roster's next ID. Smith is level 2 on helicopter 0. Jones is level
		// 1 with 100 XP, which meets the default m_xpPerLevel of 100, so HasAvailableUpgrade is
		// true for him.
		SoldierRoster.Instance().CreateNewSoldier("Smith", 2, -1).m_helicopterID = 0;
		SoldierRoster.Instance().CreateNewSoldier("Jones", 1, -1).m_xp = 100;
		PlayerData15.Instance().AwardResearchPoints(150);
		ExtractionData.Instance().LoadNewStage(0);
		screens.TransitionToNewScreen("MissionScreen");
		Engine.Step(1f, 8);
		Report("Eight seconds on the mission screen");

		Find(s_missionScreen, "PotentialOutbreakQuickLink").SendMessage("OnClick");
		Engine.Step(1f, 3);
		Report("Pressed the potential outbreak quick link");

		// OnPress true and then false copy NGUI's press and release, with ten one-second frames
		// passing while the accelerator is held.
		accelerator.SendMessage("OnPress", true);
		Engine.Step(1f, 10);
		Report("Holding the time accelerator for ten seconds");
		accelerator.SendMessage("OnPress", false);
		Engine.Step(1f);
		Report("Released the time accelerator");

		Engine.PressKey(KeyCode.Escape);
		Engine.Step(0.1f);
		Report("Pressed Escape");
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(0.1f);
		Report("Pressed Escape again");

		// No frame runs between these clicks and their reports, so each report shows only what the
		// click handlers changed immediately.
		Find(s_missionScreen, "CreditsButton").SendMessage("OnClick");
		Report("Pressed the credits button");
		Find(s_currency, "Button").SendMessage("OnClick");
		Report("Pressed the credits pack");
		// Steps 0.1 s frames, at most 100 of them (ten seconds of game time), while the busy label
		// reads "Please wait..."; an empty BusyText, meaning no widget is shown, also ends the
		// wait.
		for (int i = 0; i < 100 && BusyText() == "Please wait..."; i++)
			Engine.Step(0.1f);
		Report("The store answered");
		Engine.Step(0.1f, 50);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step(0.1f);
		Report("Five seconds later, pressed Escape");
	}

	/// <summary>
	/// Prints one block per step: the mission label with a research marker, the accelerator's time
	/// label, its slider value to two decimals, the accelerating marker and the credits; then each
	/// quick link's counter, the battle log text, every active dialog, every open currency popup,
	/// and the store text when a widget is up.
	/// </summary>
	static void Report(string step)
	{
		GameObject accelerator = Find(s_missionScreen, "TimeAccelerator"), log = Find(s_missionScreen, "BattleLog");
		Console.WriteLine();
		Console.WriteLine("== " + step);
		Console.WriteLine("  " + Text(s_missionScreen, "MissionLabel") + (Find(s_missionScreen, "ResearchAvailableState").active ? " (research available)" : "")
			+ ", doomsday in " + Text(accelerator, "TimeLabel") + ", speed-up bar " + Find(accelerator, "TimeBar").GetComponent<UISlider>().sliderValue.ToString("0.00")
			+ (Find(accelerator, "AccelerationOnState").active ? " (accelerating)" : "") + ", credits " + PlayerData15.Instance().GetNumCredits());
		string links = "  Quick links:";
		foreach (string link in new[] { "PotentialOutbreak", "ProtectMission", "SideMission", "Helicopter", "Upgrade" })
			links += " " + link + " " + Text(Find(s_missionScreen, link + "QuickLink"), "MessageCounterLabel");
		Console.WriteLine(links);
		Console.WriteLine("  Battle log: \"" + Text(log, "BattleLogLabel") + "\"");
		foreach (GameObject dialog in new[] { Find(log, "CharacterDialog"), Find(s_dialogs, "YesNoDialog"), Find(s_dialogs, "CharacterDialog") })
			if (dialog.active)
				Console.WriteLine("  " + dialog.transform.parent.name + " shows " + dialog.name + ": \"" + Text(dialog, "MessageLabel") + "\"");
		foreach (Transform popup in s_currency.transform)
			if (popup.gameObject.active)
				Console.WriteLine("  " + popup.name + " is open: a pack of " + Text(popup.gameObject, "Button") + " credits");
		if (s_busy.transform.childCount > 0)
			Console.WriteLine("  Store: \"" + BusyText() + "\"");
	}

	static string BusyText()
	{
		return s_busy.transform.childCount > 0 ? Text(s_busy, "BusyDialog") : "";
	}

	static GameObject Add(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Add(name, parent).AddComponent<T>();
	}

	static GameObject Find(GameObject root, string name)
	{
		// Names repeat in this scene (TimeLabel, Label, CharacterDialog), so callers pass the
		// nearest root that holds only one of them.
		return GameObjectUtils.FindChildGameObject(root.transform, name);
	}

	static string Text(GameObject root, string name)
	{
		// Takes the first UILabel on the found object or below it, inactive ones included because
		// of the true argument, so labels under closed popups can still be read; if there is no
		// label, indexing the empty array throws.
		return Find(root, name).GetComponentsInChildren<UILabel>(true)[0].text;
	}

	/// <summary>An NGUI button: a click sends the function to the target.</summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		UIButtonMessage button = Add<UIButtonMessage>(name, parent);
		button.target = target;
		button.functionName = function;
		return button.gameObject;
	}

	static void YesNo(GameObject parent)
	{
		GameObject go = Add("YesNoDialog", parent);
		Add<UILabel>("MessageLabel", go);
		Add<UISlider>("Bar", Add("InfectionLevel", go));
		Add<UILabel>("Label", Button("YesButton", go, go, "OnYesClicked"));
		Add<UILabel>("Label", Button("NoButton", go, go, "OnNoClicked"));
		go.AddComponent<YesNoDialog>();
	}

	/// <summary>
	/// Built twice, once under DialogManager and once under BattleLog; the Background button sends
	/// OnFastForward, and CharacterDialog is added only after its children exist.
	/// </summary>
	static void Character(GameObject parent)
	{
		GameObject go = Add("CharacterDialog", parent);
		Add<UILabel>("MessageLabel", go);
		Add<UILabel>("Label", Button("ContinueButton", go, go, "OnContinueClicked"));
		Add<UILabel>("Label", Button("GotoButton", go, go, "OnGotoClicked"));
		Button("Background", go, go, "OnFastForward");
		go.AddComponent<CharacterDialog>();
	}

	static Equipment AddEquipment(string name, GameObject parent, Equipment.eType type, int researchPointCost)
	{
		Equipment equipment = Add<Equipment>(name, parent);
		equipment.m_type = type;
		equipment.m_niceName = name;
		equipment.m_researchPointCost = researchPointCost;
		return equipment;
	}
}
