/*
 * Tests for equipment ownership, the research trees that level equipment up or unlock more of it,
 * the screens that show them, and the soldier and currency data that go with them in the saved
 * profile. AddWorld builds a small database: a free M4 whose tree holds Damage, then Accuracy, and
 * an unlock of the M16, plus a paid Littlebird, with linear cost and time curves. AddFrontEnd adds
 * dialogs, currency popups and the front-end screens with the child names that their widgets look
 * up. Several tests save a profile, call Engine.Reset and rebuild the world, so any value asserted
 * afterwards must have come back from the profile.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentResearchTests : SceneTest
{
	/// <summary>
	/// Filled by AddWorld and replaced on every rebuild, so after Engine.Reset these fields point
	/// at the new objects.
	/// </summary>
	EquipmentDatabase m_database;
	Equipment m_m4, m_m16, m_littlebird;
	Researchable m_damage, m_accuracy, m_unlockM16, m_range;

	/// <summary>A straight line from its value at 0 to its value at 10.</summary>
	static NormalisedAnimationCurve Curve(float at0, float at10)
	{
		// Runs from x = 0 to m_maxX = 10, so (for example) Curve(100, 1100) gives 100 at 0 and 200
		// at 1.
		return new NormalisedAnimationCurve { m_maxX = 10f, m_minY = at0, m_maxY = at10 };
	}

	static Equipment AddEquipment(string name, GameObject parent, Equipment.eType type, int researchPointCost)
	{
		// The nice name is name plus " rifle", which is the text the screens are expected to show,
		// as with "M16 rifle".
		Equipment equipment = Add<Equipment>(name, parent);
		equipment.m_type = type;
		equipment.m_niceName = name + " rifle";
		equipment.m_researchPointCost = researchPointCost;
		return equipment;
	}

	static Researchable AddResearchable(string name, GameObject parent, GameObject item)
	{
		Researchable researchable = Add<Researchable>(name, parent);
		// The item is the object whose research this node represents, either a stat object or an
		// equipment to unlock.
		researchable.m_itemToResearch = item;
		return researchable;
	}

	/// <summary>
	/// The free M4's tree holds Damage, then Accuracy, and the unlock of the M16 (held under its
	/// unlock), whose own tree holds Range. The Littlebird costs research points.
	/// </summary>
	void AddWorld()
	{
		// Every singleton the database and research code may reach is created first, since each
		// test runs in a fresh scene.
		Add<AnalyticsTracker>("Analytics");
		Add<GameStateDataController>("GameState");
		Add<TimeData>("TimeData");
		Add<FETimeManager>("FETimeManager");
		Add<PlayerData15>("PlayerData");
		Add<PettyData>("PettyData");
		Add<SoldierRoster>("SoldierRoster");
		ResearchParams research = Add<ResearchParams>("ResearchParams");
		// Upgrades cost 100 RP at depth 0 and a further 100 per level, while an unlock costs 500
		// at depth 0; both time curves are flat, at 10 and 60 minutes.
		research.m_researchPointsPerUpgrade = Curve(100, 1100);
		research.m_researchPointsPerWeaponUnlock = Curve(500, 1500);
		research.m_minutesToUpgrade = Curve(10, 10);
		research.m_minutesToWeaponUnlock = Curve(60, 60);
		ZomberryParams zomberries = Add<ZomberryParams>("ZomberryParams");
		// Finishing an upgrade with zomberries costs 10 at depth 0, rising by 10 per level.
		zomberries.m_upgradeEquipmentPerUnlock = Curve(10, 110);
		zomberries.m_unlockCostPerWeapon = Curve(50, 150);

		GameObject database = Add("EquipmentDatabase");
		m_m4 = AddEquipment("M4", database, Equipment.eType.PRIMARY, 0);
		GameObject tree = Add("Tree", m_m4.gameObject);
		m_damage = AddResearchable("Damage", tree, Add("Damage"));
		// Accuracy is a child of Damage, so it is one level deeper and costs 200 RP.
		m_accuracy = AddResearchable("Accuracy", m_damage.gameObject, Add("Accuracy"));
		GameObject unlock = Add("UnlockM16", tree);
		m_m16 = AddEquipment("M16", unlock, Equipment.eType.PRIMARY, 100);
		GameObject tree16 = Add("Tree", m_m16.gameObject);
		m_range = AddResearchable("Range", tree16, Add("Range"));
		// The unlock node's Researchable sits on the object that holds the M16, and its item is
		// the M16 itself.
		m_unlockM16 = unlock.AddComponent<Researchable>();
		m_unlockM16.m_itemToResearch = m_m16.gameObject;
		// Each tree's component is added after its nodes exist, inner tree first.
		tree16.AddComponent<ResearchTree15>();
		tree.AddComponent<ResearchTree15>();
		// The Littlebird is a helicopter with a research point cost of 300 and no tree, so it can
		// only be owned directly or through shared research.
		m_littlebird = AddEquipment("Littlebird", database, Equipment.eType.HELICOPTER, 300);
		// Added last, so the database finds every Equipment under it, including the M16 nested in
		// the M4's tree.
		m_database = database.AddComponent<EquipmentDatabase>();
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		UIButtonMessage button = Add<UIButtonMessage>(name, parent);
		button.target = target;
		button.functionName = function;
		return button.gameObject;
	}

	static GameObject Child(GameObject parent, string name)
	{
		return GameObjectUtils.FindChildGameObject(parent.transform, name);
	}

	static void Click(GameObject parent, string button)
	{
		Child(parent, button).SendMessage("OnClick");
	}

	static GameObject AddScreen(string name, GameObject frontEnd)
	{
		GameObject screen = Add(name, frontEnd);
		// Screens are added inactive and only turn on when the controller moves to them.
		screen.active = false;
		return screen;
	}

	static void AddTreeNode(string equipment, GameObject screen)
	{
		GameObject node = Add(equipment, screen);
		// The icon holds a child for every equipment it may show, and only the matching child is
		// expected to be active.
		GameObject icon = Add<EquipmentIconWidget>("Icon", node).gameObject;
		Add(equipment, icon);
		Add("Littlebird", icon);
		Add("LockedState", node);
		// Its target is null, so the message goes back to the node's own widget.
		Button("Button", Add("UnLockedState", node), null, "OnUnlockedClicked");
		Add("UpgradeAvailableState", node);
		Add("UpgradeUnavailableState", node);
		Add<UILabel>("Name", node);
		node.AddComponent<ResearchTreeNodeWidget>();
	}

	static void AddUpgradeNode(string name, GameObject tree)
	{
		GameObject node = Add(name, tree);
		// The children follow the layout that UpgradeTreeNodeWidget and ResearchableWidget look up
		// by name: stat icons, an equipment icon for unlocks, and the research/researching states.
		Add("OwnedState", node);
		GameObject stats = Add("StatIcons", node);
		foreach (string stat in new[] { "LockedState", "Damage", "Accuracy", "Range" })
			Add(stat, stats);
		GameObject gun = Add("EquipmentIcon", node);
		Add("LockedState", gun);
		Add<UILabel>("Name", gun);
		Add("M16", Add<EquipmentIconWidget>("Icon", gun).gameObject);
		GameObject widget = Add("Research", node);
		GameObject researchable = Add("ResearchableState", widget);
		Add<UILabel>("RPLabel", researchable);
		Button("ResearchButton", researchable, widget, "OnResearchClicked");
		GameObject researching = Add("ResearchingState", widget);
		Add<UISlider>("Bar", researching);
		Add<UILabel>("LevelETALabel", researching);
		ZomberriesButton pay = Add<ZomberriesButton>("ZomberriesButton", researching);
		// Paying with zomberries sends this message, which finishes the research at once.
		pay.m_paidMessage = "OnZomberriesPaidForUpgrade";
		Add<UILabel>("Price", pay.gameObject);
		widget.AddComponent<ResearchableWidget>();
		node.AddComponent<UpgradeTreeNodeWidget>();
	}

	/// <summary>After a frame for the database: dialogs, currency popups and the front end's screens.</summary>
	FrontEndStateController AddFrontEnd()
	{
		// One frame lets the database set up before the screens read from it.
		Frames(1);
		GameObject dialogs = Add("DialogManager");
		DialogTests.AddYesNo(dialogs);
		DialogTests.AddCharacter(dialogs);
		dialogs.AddComponent<DialogManager>();
		GameObject currency = Add("GameCurrency");
		foreach (string popup in new[] { "CreditsPopup", "ResearchPointsPopup", "ZomberriesPopup" })
			Add(popup, currency).active = false;
		currency.AddComponent<GameCurrencyController>();

		GameObject frontEnd = Add("FrontEnd");
		Add("MainScreen", frontEnd);
		GameObject research = Add("ResearchTreeScreen", frontEnd);
		AddTreeNode("M4", research);
		AddTreeNode("M16", research);
		research.AddComponent<ResearchTreeScreen15>();
		GameObject upgrade = Add("UpgradeTreeScreen", frontEnd);
		Add("M4", Add<EquipmentIconWidget>("Icon", Add("GunInfo", upgrade)).gameObject);
		GameObject tree = Add("Tree", upgrade);
		for (int i = 0; i < 3; i++)
			AddUpgradeNode("Node" + i, tree);
		tree.AddComponent<UpgradeTreeWidget>();
		upgrade.AddComponent<UpgradeTreeScreen>();
		// Both tree screens are turned off recursively after their widgets are added, so they
		// start closed.
		research.SetActiveRecursively(false);
		upgrade.SetActiveRecursively(false);
		AddScreen("SoldierTrainingScreen", frontEnd);
		AddScreen("GunInfoScreen", frontEnd);
		AddScreen("HelicopterSelectScreen", frontEnd).AddComponent<HelicopterSelectScreen>();
		GameObject info = AddScreen("SoldierInfoScreen", frontEnd);
		foreach (string label in new[] { "Name", "Level", "State" })
			Add<UILabel>("Label", Add(label, info));
		info.AddComponent<SoldierInfoScreen>();
		// The controller is added last and finds the screens by their child names.
		return frontEnd.AddComponent<FrontEndStateController>();
	}

	[Fact]
	public void EquipmentIsOwnedLevelsUpExpiresAndComesBackByNameWithProfileAndTweaks()
	{
		AddWorld();
		// ShareResearch on the M16 hands its unlock on to the Littlebird, so unlocking one also
		// owns the other.
		m_m16.gameObject.AddComponent<ShareResearch>().m_targets = new[] { m_littlebird.gameObject };
		ProfileManager profile = Add<ProfileManager>("Profile");
		Frames(1);
		// The M4 costs nothing and is owned from the start, while the M16 can be researched but is
		// locked.
		Assert.True(m_database.IsOwned("M4"));
		Assert.False(m_database.IsOwned("M16"));
		Assert.True(m_m16.IsResearchable());
		Assert.False(m_m16.IsUnlocked());

		// Finishing Damage raises the M4 to level 1; the M16 unlock owns the M16 at level 0 and,
		// through the share, the Littlebird.
		m_damage.InstantFinish();
		m_unlockM16.InstantFinish();
		Assert.Equal(1, m_m4.GetLevel());
		Assert.Equal(0, m_m16.GetLevel());
		Assert.True(m_m16.IsUnlocked());
		Assert.True(m_database.IsOwned("M16"));
		Assert.True(m_database.IsOwned("Littlebird"));

		// A positive expiration keeps the item owned, and a negative one (already passed) does
		// not.
		m_littlebird.SetExpiration(1f);
		Assert.True(m_database.IsOwned("Littlebird"));
		m_littlebird.SetExpiration(-0.01f);
		Assert.False(m_database.IsOwned("Littlebird"));

		// AddWorld never sets m_cost, so 1234 can only come back through the profile.
		m_m4.m_cost = 1234;
		// The arguments to Save are not explained here.
		profile.Save(true, false);
		Engine.Reset(m_dataPath);
		AddWorld();
		Add<ProfileManager>("Profile");
		Frames(1);
		Assert.Equal(1234, m_m4.m_cost);
		// The M16 is expected to come back at cost 0 after its unlock, even though AddWorld gives
		// it a research point cost of 100.
		Assert.Equal(0, m_m16.m_cost);
		Assert.Equal(1, m_m4.GetLevel());
		Assert.Equal(0, m_m16.GetLevel());
		Assert.True(m_database.IsOwned("M16"));
		// The Littlebird expired before the save, so it is not owned after loading.
		Assert.False(m_database.IsOwned("Littlebird"));
		// Damage was finished, so Accuracy below it is researchable, and the unlocked M16's own
		// Range node is too.
		Assert.Equal(Researchable.eState.UNLOCKED, m_damage.GetState());
		Assert.Equal(Researchable.eState.RESEARCHABLE, m_accuracy.GetState());
		Assert.Equal(Researchable.eState.RESEARCHABLE, m_range.GetState());
	}

	[Fact]
	public void DatabasePricesTreesByDepthListsOwnedByTypeCountsAffordableUpgradesAndReports()
	{
		AddWorld();
		Frames(1);
		// Cost by depth: Damage 100 at depth 0, Accuracy 200 at depth 1, the unlock 500 from the
		// unlock curve at 0, and Range 100 at depth 0 of the M16's own tree.
		Assert.Equal(new[] { 100, 200, 500, 100 }, new[] { m_damage.m_researchPoints, m_accuracy.m_researchPoints, m_unlockM16.m_researchPoints, m_range.m_researchPoints });
		Assert.Equal(1, m_accuracy.GetResearchableNumber());

		List<Equipment> owned = new List<Equipment>();
		m_database.GetOwnedItems(Equipment.eType.PRIMARY, ref owned);
		Assert.Equal(new[] { m_m4 }, owned);
		// MakeOwned and then a past expiration leave the Littlebird out of the owned list and out
		// of the owned count.
		m_database.MakeOwned(m_littlebird);
		m_littlebird.SetExpiration(-0.01f);
		owned.Clear();
		m_database.GetOwnedItems(Equipment.eType.HELICOPTER, ref owned);
		Assert.Empty(owned);
		Assert.Equal(1, m_database.GetNumOwnedEquipment());

		// 150 RP covers only Damage at 100, so one item counts.
		PlayerData15.Instance().AwardResearchPoints(150);
		Assert.Equal(1, m_database.GetNumUpgradableAndAffordable());
		// 550 RP also covers the 500-point unlock, so the count rises to 2, while the list for
		// PRIMARY still holds only the M4, whose tree has both nodes.
		PlayerData15.Instance().AwardResearchPoints(400);
		Assert.Equal(2, m_database.GetNumUpgradableAndAffordable());
		List<Equipment> upgradable = new List<Equipment>();
		m_database.GetUpgradableAndAffordableItems(Equipment.eType.PRIMARY, ref upgradable);
		Assert.Equal(new[] { m_m4 }, upgradable);

		string report = Path.Combine(m_dataPath, "Balance.csv");
		m_database.WriteValues(new CSVLogger(report));
		// The totals follow from AddWorld: 100 + 200 + 500 + 100 = 900 RP; the fastest path is
		// Damage then Accuracy, at 100 + 200 = 300 RP, 10 + 10 = 20 minutes and 10 + 20 = 30 gold.
		Assert.Equal(new[] { "", "Total Num Weapon Unlocks, 1", "Total Num Upgrades, 4", "Total Required RP, 900", "Fastest Path (Per Tree), 2",
			"RP for Fastest Path (Per Tree), 300", "Minutes upgrading for Fastest Path (Per Tree), 20", "Gold for Fastest Path (Per Tree), 30" }, File.ReadAllLines(report));
	}

	[Fact]
	public void ResearchSpendsPointsOrPromptsRunsWithTimeAndFinishesAtOnceForZomberries()
	{
		AddWorld();
		FrontEndStateController frontEnd = AddFrontEnd();
		// 150 RP affords Damage but not the unlock at 500; the 100 zomberries will pay for
		// finishing Damage.
		PlayerData15.Instance().AwardResearchPoints(150);
		PlayerData15.Instance().AwardZomberries(100, "test");
		frontEnd.SetSelectedEquipment(m_m4);
		frontEnd.PushScreen("UpgradeTreeScreen");
		GameObject tree = Child(frontEnd.gameObject, "Tree");
		GameObject damage = Child(tree, "Node0"), unlock = Child(tree, "Node2");

		// Researching without enough points spends nothing and opens the research-points popup.
		Click(unlock, "ResearchButton");
		Assert.True(Child(GameCurrencyController.Instance().gameObject, "ResearchPointsPopup").active);
		Assert.Equal(150, PlayerData15.Instance().GetNumResearchPoints());
		GameCurrencyController.Instance().CloseAll();

		// Damage costs 100, leaving 50, and starts a 10-minute research.
		Click(damage, "ResearchButton");
		Assert.Equal(50, PlayerData15.Instance().GetNumResearchPoints());
		Assert.Equal(Researchable.eState.RESEARCHING, m_damage.GetState());
		// Five one-minute frames reach half of 10 minutes: the bar shows 0.5, the ETA is 5 minutes
		// and the zomberry price halves from 10 to 5.
		Frames(5, 60f);
		Assert.False(Child(damage, "ResearchableState").active);
		Assert.Equal(0.5f, damage.GetComponentInChildren<UISlider>().sliderValue, 3);
		Assert.Equal("00:05:00", Child(damage, "LevelETALabel").GetComponent<UILabel>().text);
		Assert.Equal("5", Child(damage, "Price").GetComponent<UILabel>().text);

		// Paying 5 of 100 leaves 95, finishes Damage, raises the M4 to level 1 and opens Accuracy.
		Click(damage, "ZomberriesButton");
		Assert.Equal(95, PlayerData15.Instance().GetNumZomberries());
		Assert.Equal(Researchable.eState.UNLOCKED, m_damage.GetState());
		Assert.Equal(1, m_m4.GetLevel());
		Assert.Equal(Researchable.eState.RESEARCHABLE, m_accuracy.GetState());

		PlayerData15.Instance().AwardResearchPoints(500);
		Click(unlock, "ResearchButton");
		// The unlock takes 60 minutes, so after 59 one-minute frames it has not finished, and the
		// 60th frame owns the M16 and opens its Range node.
		Frames(59, 60f);
		Assert.False(m_database.IsOwned("M16"));
		Frames(1, 60f);
		Assert.True(m_database.IsOwned("M16"));
		Assert.Equal(Researchable.eState.RESEARCHABLE, m_range.GetState());
	}

	[Fact]
	public void ResearchTreeShowsNodeStatesHelpOnceAndOpensTheUpgradeTreeOfANode()
	{
		AddWorld();
		FrontEndStateController frontEnd = AddFrontEnd();
		PlayerData15.Instance().AwardResearchPoints(150);
		// The first visit opens the help dialog and sets the seen flag.
		frontEnd.PushScreen("ResearchTreeScreen");
		Assert.True(DialogManager.Instance().IsShowing());
		Assert.True(PettyData.Instance().m_playerHasSeenResearchHelp);
		GameObject research = Child(frontEnd.gameObject, "ResearchTreeScreen");
		GameObject m4 = Child(research, "M4"), m16 = Child(research, "M16");
		string[] states = { "LockedState", "UnLockedState", "UpgradeAvailableState", "UpgradeUnavailableState" };
		// The M4 is owned and Damage is affordable with 150 RP, so it shows unlocked and upgrade
		// available; the M16 shows only locked.
		Assert.Equal(new[] { false, true, true, false }, states.Select(s => Child(m4, s).active));
		Assert.Equal(new[] { true, false, false, false }, states.Select(s => Child(m16, s).active));
		Assert.Equal("M16 rifle", Child(m16, "Name").GetComponent<UILabel>().text);

		// While the help dialog is up, a node click does not leave the screen.
		Click(m4, "Button");
		Assert.True(frontEnd.IsAtScreen("ResearchTreeScreen"));
		DialogManager.Instance().CloseAll();
		Click(m4, "Button");
		Assert.True(frontEnd.IsAtScreen("UpgradeTreeScreen"));
		GameObject upgrade = Child(frontEnd.gameObject, "UpgradeTreeScreen");
		Assert.True(Child(Child(upgrade, "GunInfo"), "M4").active);
		GameObject damage = Child(upgrade, "Node0"), accuracy = Child(upgrade, "Node1"), unlock = Child(upgrade, "Node2");
		// Node0 (Damage) shows only its Damage stat and no equipment icon, Node1 (Accuracy) shows
		// its stat as locked, and Node2 (the unlock) shows the M16 in place of stats.
		Assert.True(Child(damage, "Damage").active);
		Assert.False(Child(damage, "Accuracy").active);
		Assert.False(Child(damage, "EquipmentIcon").active);
		Assert.True(Child(Child(accuracy, "StatIcons"), "LockedState").active);
		Assert.False(Child(unlock, "StatIcons").active);
		Assert.Equal("M16 rifle", Child(unlock, "Name").GetComponent<UILabel>().text);
		Assert.True(Child(Child(unlock, "Icon"), "M16").active);

		// Cancel pops each screen in turn, back to MainScreen.
		upgrade.SendMessage("OnCancelClicked");
		research.SendMessage("OnCancelClicked");
		Assert.True(frontEnd.IsAtScreen("MainScreen"));
		frontEnd.PushScreen("ResearchTreeScreen");
		// The help is shown only once, because the flag is now set.
		Assert.False(DialogManager.Instance().IsShowing());
		Assert.Equal(new[] { true, false }, new[] { "M4", "Littlebird" }.Select(s => Child(Child(m4, "Icon"), s).active));
	}

	[Fact]
	public void UpgradeQuickLinkCountsSoldiersAndEquipmentWithUpgradesAndOpensTheFirst()
	{
		AddWorld();
		FrontEndStateController frontEnd = AddFrontEnd();
		GameObject link = Add("UpgradeQuickLink", Child(frontEnd.gameObject, "MainScreen"));
		UILabel counter = Add<UILabel>("MessageCounterLabel", link);
		link.AddComponent<UpgradeQuickLinkWidget>();
		// Ready has XP 100 and is expected to count as upgradable; the second soldier is not.
		SoldierData ready = SoldierRoster.Instance().CreateNewSoldier("Ready", 3, -1);
		ready.m_xp = 100;
		SoldierRoster.Instance().CreateNewSoldier(2, -1);
		// 550 RP makes the M4 upgradable, so the counter reads one soldier plus one equipment,
		// which is 2.
		PlayerData15.Instance().AwardResearchPoints(550);
		frontEnd.TransitionToNewScreen("MainScreen");
		Assert.Equal("2", counter.text);

		// The click selects the first soldier and the first equipment and pushes two screens,
		// ending at the gun info screen.
		link.SendMessage("OnClick");
		Assert.Same(ready, frontEnd.GetSelectedSoldier());
		Assert.Same(m_m4, frontEnd.GetSelectedEquipment());
		Assert.True(frontEnd.IsAtScreen("GunInfoScreen"));
		Assert.Equal(2, frontEnd.GetStackSize());

		frontEnd.PopScreen();
		frontEnd.PopScreen();
		// Spending 500 on the unlock leaves 50, too little for Damage, so the M4 drops out of the
		// count.
		PlayerData15.Instance().SpendResearchPoints(m_unlockM16);
		// The counter reads 2 until a frame has passed and only then shows 1.
		Assert.Equal("2", counter.text);
		Frames(1);
		Assert.Equal("1", counter.text);
		Object.Destroy(link);
		Frames(1);
	}

	[Fact]
	public void HelicopterScreenShowsTheLittlebirdHelpOnceItIsOwned()
	{
		AddWorld();
		FrontEndStateController frontEnd = AddFrontEnd();
		GameObject screen = Child(frontEnd.gameObject, "HelicopterSelectScreen");
		// Without the Littlebird owned, the helicopter screen opens no help.
		frontEnd.PushScreen("HelicopterSelectScreen");
		Assert.False(DialogManager.Instance().IsShowing());
		screen.SendMessage("OnBackClicked");
		m_database.MakeOwned(m_littlebird);
		frontEnd.PushScreen("HelicopterSelectScreen");
		// Once the Littlebird is owned the help shows on the next visit, and only on that one.
		Assert.True(DialogManager.Instance().IsShowing());
		DialogManager.Instance().CloseAll();
		screen.SendMessage("OnBackClicked");
		frontEnd.PushScreen("HelicopterSelectScreen");
		Assert.False(DialogManager.Instance().IsShowing());
	}

	[Fact]
	public void SoldierInfoFollowsTheSoldiersLocationAndTheSquadListPutsRecruitsLast()
	{
		AddWorld();
		FrontEndStateController frontEnd = AddFrontEnd();
		SoldierData chunk = SoldierRoster.Instance().CreateNewSoldier("Chunk", 12, -1);
		frontEnd.SetSelectedSoldier(chunk);
		frontEnd.PushScreen("SoldierInfoScreen");
		GameObject info = Child(frontEnd.gameObject, "SoldierInfoScreen");
		string[] shown() => new[] { "Name", "Level", "State" }.Select(s => Child(info, s).GetComponentInChildren<UILabel>().text).ToArray();
		// The state label follows m_location and is refreshed a frame after it changes.
		Assert.Equal(new[] { "Chunk", "12", "At Base" }, shown());
		chunk.m_location = eSoldierLocation.ON_MISSION;
		Frames(1);
		Assert.Equal(new[] { "Chunk", "12", "On Mission" }, shown());

		SoldierData second = SoldierRoster.Instance().CreateNewSoldier(5, -1);
		List<Transform> entries = new List<Transform>();
		foreach (string recruit in new[] { "R2", "R1b", "R1a" })
		{
			SquadSelectRecruitItem item = Add<SquadSelectRecruitItem>(recruit);
			// The second character is the level digit, for example '2' - '0' = 2 for "R2" and 1
			// for both "R1b" and "R1a".
			item.m_level = recruit[1] - '0';
			entries.Add(item.transform);
		}
		foreach (SoldierData soldier in new[] { second, chunk })
		{
			SquadSelectSoldierItem item = Add<SquadSelectSoldierItem>("Item " + soldier.GetName());
			item.SendMessage("OnSetSoldier", soldier);
			entries.Add(item.transform);
		}
		// Soldiers come first, the higher level first (Chunk at 12 before the level-5 soldier),
		// and then recruits by level, with ties ordered by name as R1a, R1b, R2.
		entries.Sort(SoldierListTools.SoldierComparison);
		Assert.Equal(new[] { "Item Chunk", "Item Soldier 1", "R1a", "R1b", "R2" }, entries.Select(e => e.name));
	}

	[Fact]
	public void BalancesFlagsAndSoldiersComeBackWithTheProfileAndResetEmptiesThem()
	{
		AddWorld();
		ProfileManager profile = Add<ProfileManager>("Profile");
		Frames(1);
		PlayerData15.Instance().AwardCredits(1200);
		PlayerData15.Instance().AwardResearchPoints(300);
		// Spending on Damage takes its 100 from the 300, so 200 RP is expected to come back.
		PlayerData15.Instance().SpendResearchPoints(m_damage);
		PlayerData15.Instance().AwardZomberries(40, "test");
		PettyData.Instance().m_playerHasSeenResearchHelp = true;
		SoldierData elite = SoldierRoster.Instance().CreateNewSoldier("Elite", 20, -1);
		// One premium mission is set, so MissionFinished after loading must report the premium run
		// finished.
		elite.SetPremiumMissions(1);
		elite.BuyWeapon("M60");
		elite.SetWeapon("M60", true);
		profile.Save();

		Engine.Reset(m_dataPath);
		AddWorld();
		Add<ProfileManager>("Profile");
		Frames(1);
		Assert.Equal(new[] { 1200, 200, 40 }, new[] { PlayerData15.Instance().GetNumCredits(), PlayerData15.Instance().GetNumResearchPoints(), PlayerData15.Instance().GetNumZomberries() });
		Assert.True(PettyData.Instance().m_playerHasSeenResearchHelp);
		elite = SoldierRoster.Instance().FindSoldierByName("Elite");
		Assert.Equal(20, elite.GetLevel());
		Assert.Equal("M60", elite.GetPrimaryWeapon());
		// A loaded soldier is expected to be parented under the roster again.
		Assert.Same(elite.transform.parent, SoldierRoster.Instance().transform);
		elite.MissionFinished(0.5f);
		Assert.True(elite.IsPremiumFinished());
		// Elite took ID 0, so the next new soldier takes 1, which shows the ID counter came back
		// too.
		Assert.Equal(1, SoldierRoster.Instance().CreateNewSoldier(1, -1).GetID());

		// OnResetProfile, sent to everything, clears balances, flags and soldiers.
		Engine.SendToAll("OnResetProfile", null);
		Assert.Equal(0, PlayerData15.Instance().GetNumCredits());
		Assert.False(PettyData.Instance().m_playerHasSeenResearchHelp);
		Assert.Empty(SoldierRoster.Instance().m_soldiers);
	}
}
