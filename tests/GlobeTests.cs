/*
 * Tests for the globe: location data, the population slider, culling of far-side objects,
 * helicopter models, infection lines between cities, and the quick links and battle log that point
 * the globe camera at cities. Locations is the shared scene builder: it places named
 * GlobeLocationData objects on a sphere of radius 2160 under one GlobeDataController, which the
 * other helpers and tests then look up by index. Camera movement is checked through
 * AssertLookingAt, which compares directions from the centre instead of exact positions. Several
 * tests use Frames with a time step of one second so that timed messages and tickers can play out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GlobeTests : SceneTest
{
	/// <summary>The globe's data: named locations on the globe's surface, 30 degrees of longitude apart, under one controller.</summary>
	internal static GlobeLocationData[] Locations(params string[] names)
	{
		// The controller is added only after all location children exist, so it finds them.
		GameObject data = Add("GlobeData");
		GlobeLocationData[] locations = new GlobeLocationData[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			locations[i] = Add<GlobeLocationData>(names[i], data);
			locations[i].m_locationName = names[i];
			// Location i sits at longitude i × 30 degrees, 2160 units from the origin; the chord
			// between neighbours is 2 × 2160 × sin(15°), about 1118.
			locations[i].transform.position = Quaternion.Euler(0, i * 30, 0) * Vector3.forward * 2160f;
		}
		data.AddComponent<GlobeDataController>();
		return locations;
	}

	[Fact]
	public void PopulationSliderFollowsTheWorldWithMoreDetailAtTheLowEnd()
	{
		GlobeLocationData[] cities = Locations("London", "Paris");
		// A start population of 3 against the later total of 1 makes the full scale unambiguous:
		// the slider reads 1 before any change.
		cities[0].m_startPopulation = 3f;
		GameObject widget = Add("Population");
		UISlider slider = Add<UISlider>("Slider", widget);
		widget.AddComponent<GlobalPopulationWidget>();

		Frames(1);
		Assert.Equal(1f, slider.sliderValue);
		// A world total of 1.0 is expected to show 0.35, and a tenth of that, 0.1, shows 0.035.
		cities[0].m_population = 0.5f;
		cities[1].m_population = 0.5f;
		Frames(1);
		Assert.Equal(0.35f, slider.sliderValue, 4);
		// Raising Paris to 0.505 leaves the slider at 0.35 to four places.
		cities[1].m_population = 0.505f;
		Frames(1);
		Assert.Equal(0.35f, slider.sliderValue, 4);
		cities[0].m_population = 0.05f;
		cities[1].m_population = 0.05f;
		Frames(1);
		Assert.Equal(0.035f, slider.sliderValue, 4);
	}

	[Fact]
	public void CulledObjectsStopRenderingOnTheFarSideWhileRegistered()
	{
		// The camera looks at the globe from the negative z side.
		Add<Camera>("GlobeCamera").transform.position = new Vector3(0, 0, -5000f);
		Add<GlobeCullingController>("Culling");
		MeshRenderer nearModel = Add<MeshRenderer>("Model", Add("Near"));
		// Rotated -90 about x the near object faces the camera, and at +90 the far one faces away.
		nearModel.transform.parent.rotation = Quaternion.Euler(-90, 0, 0);
		nearModel.transform.parent.gameObject.AddComponent<GlobeCulledObject>();
		MeshRenderer farModel = Add<MeshRenderer>("Model", Add("Far"));
		farModel.transform.parent.rotation = Quaternion.Euler(90, 0, 0);
		GlobeCulledObject far = farModel.transform.parent.gameObject.AddComponent<GlobeCulledObject>();

		Frames(1);
		Assert.True(nearModel.enabled);
		Assert.False(farModel.enabled);
		Assert.False(far.IsRendering());

		// While the object is inactive its renderer is left as it was, even after it turns to face
		// the camera.
		far.gameObject.active = false;
		far.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Frames(1);
		Assert.False(farModel.enabled);
		// Reactivating it makes it take part again, and it renders once it faces the camera.
		far.gameObject.active = true;
		Frames(1);
		Assert.True(farModel.enabled);
	}

	[Fact]
	public void HelicopterModelsFollowTheHelicoptersAndTheProfile()
	{
		GameObject prefab = null;
		// The builder is a lambda so the same scene can be rebuilt after Engine.Reset; it
		// registers the model asset under the resource path the renderer loads from.
		System.Func<HelicopterDataController> scene = () =>
		{
			prefab = Engine.NewAsset("Huey");
			prefab.AddComponent<HelicopterData>().m_modelName = "HueyModel";
			GameObject model = Engine.NewAsset("HueyModel");
			model.AddComponent<HelicopterMapObject>();
			Engine.RegisterResource("Frontend15/HelicopterModels/HueyModel", model);
			Locations("Outpost", "City");
			Add<Equipment>("Huey", Add("Equipment")).gameObject.AddComponent<HelicopterEquipment>().m_helicopterDataPrefab = prefab;
			Add<EquipmentDatabase>("EquipmentDatabase");
			return Add<HelicopterDataController>("Helicopters");
		};
		HelicopterDataController helicopters = scene();
		GlobeLocationData[] cities = { GlobeDataController.Instance().GetLocationData(0) };
		// The helicopter is created before the renderer, so the renderer picks it up on its first
		// frame.
		HelicopterData first = helicopters.CreateHelicopter(prefab, "Huey", 0);
		GlobeHelicopterRenderer renderer = Add<GlobeHelicopterRenderer>("HelicopterRenderer");

		Frames(1);
		Assert.Equal(1, renderer.transform.childCount);
		// Each model is placed at its location's coordinates.
		Assert.Equal(cities[0].GetCoords(), renderer.transform.GetChild(0).position);
		// A new helicopter gets a model at once, without waiting a frame, while a removal only
		// shows after a frame.
		HelicopterData second = helicopters.CreateHelicopter(prefab, "Huey", 0);
		Assert.Equal(2, renderer.transform.childCount);
		helicopters.RemoveHelicopter(first);
		Frames(1);
		Assert.Equal(1, renderer.transform.childCount);
		Assert.Equal(second.GetID(), renderer.transform.GetChild(0).GetComponent<HelicopterMapObject>().GetHelicopterID());

		// Loading the profile leaves no helicopters here, and their models are removed.
		Add<ProfileManager>("Profile");
		Frames(1);
		Assert.Equal(0, helicopters.GetNumHelicopters());
		Assert.Equal(0, renderer.transform.childCount);
		Object.Destroy(renderer.gameObject);
		Frames(1);

		helicopters.CreateHelicopter(prefab, "Huey", 0);
		// The second helicopter has outpost 1 but is moved to location 0, so the saved data must
		// keep both fields apart.
		helicopters.CreateHelicopter(prefab, "Huey", 1).m_locationID = 0;
		// Removing the helicopter with ID 0 leaves only ID 1 to save.
		helicopters.RemoveHelicopter(helicopters.GetHelicopter(0));
		ProfileManager.Instance().Save();
		Engine.Reset(m_dataPath);
		helicopters = scene();
		renderer = Add<GlobeHelicopterRenderer>("HelicopterRenderer");
		Add<ProfileManager>("Profile");
		Frames(1);
		HelicopterData loaded = helicopters.GetHelicopterByIndex(0);
		// The loaded helicopter keeps ID 1, its equipment, squad name, location 0 and outpost 1.
		Assert.Equal(new object[] { 1, 1, "Huey", "Bravo Squad", 0, 1 }, new object[] { helicopters.GetNumHelicopters(), loaded.GetID(), loaded.GetEquipmentID(), loaded.GetSquadName(), loaded.m_locationID, loaded.GetOutpostLocationID() });
		Assert.Equal(loaded.GetID(), renderer.GetComponentInChildren<HelicopterMapObject>().GetHelicopterID());
		// The next new ID is 2, so the ID counter is restored too.
		Assert.Equal(2, helicopters.CreateHelicopter(prefab, "Huey", 0).GetID());
		Object.Destroy(renderer.gameObject);
		Frames(1);
	}

	/// <summary>The infection line renderer with its uninfected, infected and dying meshes.</summary>
	static MeshFilter[] Lines()
	{
		GameObject lines = Add("InfectionLines");
		MeshFilter[] meshes = new MeshFilter[3];
		string[] names = { "Uninfected", "Infected", "Dying" };
		for (int i = 0; i < 3; i++)
		{
			// Each mesh has its own renderer so that a whole group can be hidden.
			meshes[i] = Add<MeshFilter>(names[i], lines);
			meshes[i].gameObject.AddComponent<MeshRenderer>();
		}
		lines.AddComponent<GlobeInfectionLineRenderer>();
		return meshes;
	}

	static GlobeLocationLink Link(GlobeLocationData a, GlobeLocationData b, float levelA)
	{
		GlobeLocationLink link = Add<GlobeLocationLink>(a.name + "-" + b.name);
		link.m_locationA = a;
		link.m_locationB = b;
		// The infection level is at the end at location A.
		link.m_infectionLevelA = levelA;
		return link;
	}

	[Fact]
	public void InfectionLinesFollowTheGlobeAndDieAwayFromAZomPod()
	{
		MeshFilter[] meshes = Lines();
		GlobeLocationData[] cities = Locations("Pod", "Clean", "Cut");
		// Pod has a zom pod and Cut does not, so Cut's infected line has no source and is drawn as
		// dying.
		cities[0].m_hasZomPod = true;
		cities[0].m_infectionLevel = 1f;
		cities[2].m_infectionLevel = 1f;
		Link(cities[0], cities[1], 0.5f);
		GlobeLocationLink cut = Link(cities[2], cities[1], 0.25f);

		Frames(1);
		// Quads of 4 vertices: 4 for each whole route of ~1118 (halved to under 200), 3 for half of one, 2 for a quarter.
		Assert.Equal(32, meshes[0].mesh.triangles.Max() + 1);
		Assert.Equal(12, meshes[1].mesh.triangles.Max() + 1);
		Assert.Equal(8, meshes[2].mesh.triangles.Max() + 1);
		Vector3[] verts = meshes[0].mesh.vertices;
		// The first pair of vertices lies on the surface at radius 2160, and the next is 0.1
		// percent above it.
		Assert.Equal(2160f, ((verts[0] + verts[1]) * 0.5f).magnitude, 1);
		Assert.Equal(2160f * 1.001f, ((verts[4] + verts[5]) * 0.5f).magnitude, 1);
		Assert.True(meshes[2].renderer.enabled);

		// Giving Cut a zom pod and marking its link dirty redraws that link as infected, which
		// adds 8 vertices there and empties the dying mesh, so its renderer is turned off.
		cities[2].m_hasZomPod = true;
		GlobeInfectionLineRenderer.Instance().AddDirtyLine(cut);
		Frames(1);
		Assert.Equal(20, meshes[1].mesh.triangles.Max() + 1);
		Assert.False(meshes[2].renderer.enabled);
	}

	internal static GlobeController GlobeCamera()
	{
		Add<Globe>("Globe");
		return Add<GlobeController>("GlobeCamera");
	}

	static void AssertLookingAt(GlobeController camera, GlobeLocationData location)
	{
		// Compares unit directions from the centre, so the camera's distance from the globe does
		// not matter.
		Assert.True((camera.transform.position.normalized - location.GetCoords().normalized).magnitude < 0.01f);
	}

	static HelicopterDataController Helicopters(params int[] outposts)
	{
		HelicopterDataController helicopters = Add<HelicopterDataController>("Helicopters");
		GameObject prefab = Engine.NewAsset("Huey");
		// Each helicopter is made from the same bare prefab at the given outpost index.
		prefab.AddComponent<HelicopterData>();
		foreach (int outpost in outposts)
			helicopters.CreateHelicopter(prefab, "Huey", outpost);
		return helicopters;
	}

	internal static GlobeSideMissionData SideMission(int locationID)
	{
		GameObject missions = Add("SideMissions");
		GlobeSideMissionData mission = Add<GlobeSideMissionData>("Escort", missions);
		mission.m_locationID = locationID;
		mission.m_description = "Escort the scientists out.";
		missions.AddComponent<GlobeSideMissionDataController>();
		return mission;
	}

	static BattleLogWidget BattleLog(GameObject parent = null)
	{
		GameObject log = Add("BattleLog", parent);
		// A fast ticker rate lets a log line finish within a few frames.
		Add<UILabel>("BattleLogLabel", log).gameObject.AddComponent<UILabelTicker>().m_charsPerSecond = 1000f;
		Add<UILabel>("TimeLabel", log);
		Add("ButtonView", log);
		// The small character dialog sits inside the log.
		DialogTests.AddCharacter(log);
		return log.AddComponent<BattleLogWidget>();
	}

	static string Text(Component parent, string label)
	{
		return GameObjectUtils.GetChildComponent<UILabel>(parent.transform, label).text;
	}

	static T QuickLink<T>() where T : MonoBehaviour
	{
		GameObject go = Add(typeof(T).Name);
		Add<UILabel>("MessageCounterLabel", go);
		return go.AddComponent<T>();
	}

	static void ClickShows(Component link, BattleLogWidget log, GlobeController camera, string text, GlobeLocationData at)
	{
		link.SendMessage("OnClick");
		// Thirty frames give the log and the camera time to reach the target.
		Frames(30);
		Assert.Equal(text, Text(log, "BattleLogLabel"));
		AssertLookingAt(camera, at);
	}

	[Fact]
	public void QuickLinksCountTheirItemsAndTakeTheGlobeAndBattleLogToTheNext()
	{
		GlobeLocationData[] cities = Locations("London", "Paris", "Rome");
		// Two outbreaks (London and Rome), one protection mission (Paris), one side mission (Rome)
		// and two helicopters.
		cities[0].m_isOutbreakWaiting = true;
		cities[2].m_isOutbreakWaiting = true;
		cities[1].m_isProtectionMission = true;
		cities[1].m_infectionLevel = 0.5f;
		SideMission(2);
		Add<OutbreakDataController>("Outbreaks");
		Add<GlobeProtectionMissionDataController>("Protection");
		Helicopters(0, 1);
		GlobeController camera = GlobeCamera();
		BattleLogWidget log = BattleLog();
		Component[] links = { QuickLink<PotentialOutbreakQuickLinkWidget>(), QuickLink<ProtectMissionQuickLinkWidget>(), QuickLink<SideMissionQuickLinkWidget>(), QuickLink<HelicopterQuickLinkWidget>() };

		Frames(1);
		Assert.Equal(new[] { "2", "1", "1", "2" }, links.Select(link => Text(link, "MessageCounterLabel")));
		// Repeated clicks step through items, first Rome and then London.
		ClickShows(links[0], log, camera, "Virus sighted in Rome.", cities[2]);
		ClickShows(links[0], log, camera, "Virus sighted in London.", cities[0]);
		ClickShows(links[1], log, camera, "Strategic Location Paris. Clear the infection.", cities[1]);
		ClickShows(links[2], log, camera, "Contract in Rome.", cities[2]);
		// The helicopter link goes to Bravo Squad at outpost 1, Paris.
		ClickShows(links[3], log, camera, "Bravo Squad.", cities[1]);
		// Clearing an outbreak drops the count after a frame.
		cities[0].m_isOutbreakWaiting = false;
		Frames(1);
		Assert.Equal("1", Text(links[0], "MessageCounterLabel"));
	}

	/// <summary>The battle log's lines as they come, one frame a second.</summary>
	static List<string> Reports(BattleLogWidget log, int frames)
	{
		List<string> shown = new List<string>();
		// Starts from the current text so that a line already showing is not recorded again.
		string last = Text(log, "BattleLogLabel");
		for (int i = 0; i < frames; i++)
		{
			Frames(1, 1f);
			string text = Text(log, "BattleLogLabel");
			// Records only text that changes to something new, so one report shows once however
			// long it stays.
			if (text != "" && text != last)
				shown.Add(text);
			last = text;
		}
		return shown;
	}

	[Fact]
	public void BattleLogReportsEachCityOnceUntilItsConditionClears()
	{
		Lines();
		GlobeLocationData[] cities = Locations("London", "Paris", "Rome");
		Link(cities[0], cities[1], 0f);
		Link(cities[1], cities[2], 0f);
		// London and Rome are linked with infection 0.8 at London's end, which is where the
		// expected warning that the infection is getting close to Rome comes from.
		Link(cities[0], cities[2], 0.8f);
		cities[0].m_infectionLevel = 0.5f;
		cities[1].m_isEvacuating = true;
		cities[2].m_isProtectionMission = true;
		cities[2].m_protectionMissionTime = 100f;
		BattleLogWidget log = BattleLog();
		// The log starts only after this message, as a screen would send it.
		log.SendMessage("OnTransitionToScreenStarted");

		// The expected text keeps the double space in "close to  Rome".
		Assert.Equal(new[] { "Paris is evacuating...", "The infection is getting close to  Rome.", "The people of London are being killed..." }, Reports(log, 30));
		// Once London's infection is cleared, its report is not expected to return during the next
		// four seconds.
		cities[0].m_infectionLevel = 0f;
		Assert.Empty(Reports(log, 4));
		cities[0].m_infectionLevel = 0.5f;
		cities[2].m_infectionLevel = 0.5f;
		List<string> reports = Reports(log, 30);
		// Each city reports once in 30 seconds, and Paris now reports being trapped.
		Assert.Single(reports, "The people of London are being killed...");
		Assert.Single(reports, "The people of Rome are being killed...");
		Assert.Contains("The people of Paris are trapped!", reports);
		cities[2].m_infectionLevel = 0f;
		// With no infection and no protection time left, Rome reports funds to collect.
		cities[2].m_protectionMissionTime = 0f;
		Assert.Contains("Rome has funds to collect.", Reports(log, 20));
	}

	[Fact]
	public void BattleLogReportsSoldiersGoesToThemAndShowsTheSmallCharacter()
	{
		GlobeLocationData[] cities = Locations("Base", "Outpost");
		Helicopters(1);
		SoldierRoster roster = Add<SoldierRoster>("Roster");
		SoldierData smith = roster.CreateNewSoldier("Smith", 1, -1);
		smith.m_location = eSoldierLocation.ON_MISSION;
		smith.m_helicopterID = 0;
		// Smith finishes a mission hurt, and the log reports it and offers a goto.
		smith.MissionFinished(0.2f);
		roster.CreateNewSoldier("Jones", 1, -1).m_xp = 100;
		GlobeController camera = GlobeCamera();
		GameObject frontEnd = Add("FrontEnd");
		BattleLogWidget log = BattleLog(Add("MissionScreen", frontEnd));
		Add("SoldierTrainingScreen", frontEnd).active = false;
		FrontEndStateController screens = frontEnd.AddComponent<FrontEndStateController>();
		log.SendMessage("OnTransitionToScreenStarted");

		Assert.Equal(new[] { "Smith is seriously injured. Medication is available at base." }, Reports(log, 53));
		// The goto for the injured soldier points the camera at the helicopter's outpost city.
		log.SendMessage("OnGotoClicked");
		Frames(1, 1f);
		AssertLookingAt(camera, cities[1]);
		Assert.Equal(new[] { "Jones is available to train." }, Reports(log, 55));
		// The goto for a soldier ready to train opens the training screen.
		log.SendMessage("OnGotoClicked");
		Assert.True(screens.IsAtScreen("SoldierTrainingScreen"));

		screens.PopScreen();
		cities[0].m_infectionLevel = 0.5f;
		Assert.Equal(new[] { "The people of Base are being killed..." }, Reports(log, 30));
		// The small character text shows within 10 frames.
		log.ShowSmallCharacter("Welcome back, Sir.");
		Frames(10);
		Assert.Equal("Welcome back, Sir.", Text(log.GetComponentInChildren<CharacterDialog>(), "MessageLabel"));
	}

	[Fact]
	public void LocationMessagesShowWhileStillTrueAndGotoTheLocationOrItsBrief()
	{
		GlobeLocationData[] cities = Locations("London", "Paris", "Rome", "Oslo");
		cities[0].m_isOutbreakWaiting = true;
		cities[1].m_sideMissionID = 0;
		SideMission(1).m_remainingTime = 3600f;
		cities[2].m_isProtectionMission = true;
		cities[2].m_infectionLevel = 0.5f;
		cities[2].m_protectionMissionTime = 7200f;
		// The helicopter starts at outpost 3, and its location is set to Oslo to give an arrival.
		Helicopters(3).GetHelicopter(0).m_locationID = 3;
		cities[3].m_helicopterID = 0;
		GlobeController camera = GlobeCamera();
		BattleLogWidget log = BattleLog();
		CharacterDialog small = log.GetComponentsInChildren<CharacterDialog>(true)[0];
		GameObject dialogs = Add("Dialogs");
		DialogTests.AddYesNo(dialogs);
		CharacterDialog brief = DialogTests.AddCharacter(dialogs);
		GameObject contract = MissionControlTests.AddSideMissionDialog(dialogs).gameObject;
		contract.active = false;
		DialogManager manager = dialogs.AddComponent<DialogManager>();
		FENarrativeDirector director = Add<FENarrativeDirector>("Narrative");
		// With no gap between messages, each ShowPrimaryMessage shows the next one at once.
		director.m_secondsBetweenMessages = 0f;
		// Each call shows a message, lets 10 seconds pass and returns the small dialog's text.
		System.Func<string> next = () => { director.ShowPrimaryMessage(); Frames(10, 1f); return Text(small, "MessageLabel"); };

		Frames(1);
		// The outbreak is cleared before the first message, so that message is dropped and nothing
		// shows, since messages only show while still true.
		cities[0].m_isOutbreakWaiting = false;
		director.ShowPrimaryMessage();
		Assert.False(small.gameObject.active);
		Assert.Equal("There's a contract available in Paris.", next());
		// Goto for a contract turns the camera to the city and opens the contract dialog with the
		// city's name in capitals.
		small.SendMessage("OnGotoClicked");
		Frames(10, 1f);
		AssertLookingAt(camera, cities[1]);
		Assert.True(contract.active);
		Assert.Equal("PARIS", Text(contract.transform, "LocationLabel"));
		Assert.Equal("Escort the scientists out.", Text(contract.transform, "BriefingLabel"));
		manager.CloseAll();
		// 7200 seconds are shown as 02:00 hours.
		Assert.Equal("Rome has been designated as a strategic location.\nWe need to exterminate the infection and then keep it clean for 02:00 hours to receive the rewards.", next());
		small.SendMessage("OnGotoClicked");
		Frames(10, 1f);
		AssertLookingAt(camera, cities[2]);
		Assert.Equal("Strategic Location Rome. Clear the infection, then keep it clean for 02:00 hours.", Text(brief, "MessageLabel"));
		manager.CloseAll();
		Assert.Equal("Alpha Squad have arrived at Oslo.", next());
		// Goto for an arrival only turns the camera and opens no dialog.
		small.SendMessage("OnGotoClicked");
		Frames(1, 1f);
		AssertLookingAt(camera, cities[3]);
		Assert.False(manager.IsShowing());
		// With the infection cleared, the protection message switches to its keep-it-clean
		// wording.
		cities[2].m_infectionLevel = 0f;
		new LocationEventMessage(LocationEventMessage.eEventType.PROTECTION_MISSION, cities[2]).Show();
		Frames(10, 1f);
		Assert.Equal("Rome has been designated as a strategic location.\nWe need to stop the infection from reaching the city for 02:00 hours.", Text(small, "MessageLabel"));
	}
}
