/*
 * Drives single level objects through the scene engine. Each test builds a small hierarchy with
 * Add, pumps Frames and checks transforms, activity and the shared Log. The behaviours covered are
 * delayed prefab spawning, a rotating material swap, marker sorting, zombie gathering,
 * extraction-area activation and lifecycle logging.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelObjectTests : SceneTest
{
	[Fact]
	public void InstantiatePrefabOnLevelBuiltPlacesTheCopyBesideItAndGoes()
	{
		GameObject level = Add("Level");
		GameObject prefab = Engine.NewAsset("Crate");
		InstantiatePrefabOnLevelBuilt now = Add<InstantiatePrefabOnLevelBuilt>("Now", level);
		now.transform.position = new Vector3(1, 2, 3);
		now.m_prefab = prefab;
		InstantiatePrefabOnLevelBuilt later = Add<InstantiatePrefabOnLevelBuilt>("Later", level);
		later.m_prefab = prefab;
		later.m_instantiateTime = 1f;
		InstantiatePrefabOnLevelBuilt empty = Add<InstantiatePrefabOnLevelBuilt>("Empty", level);

		// Now is destroyed once it has spawned. Of the four children left, Later and Empty keep
		// indices 0 and 1, and the two crate copies sit at 2 and 3. Empty has no prefab, so it
		// only logs.
		level.BroadcastMessage("OnLevelBuilt");
		Frames(1);

		Assert.Equal(4, level.transform.childCount);
		Assert.True(now == null);
		Assert.Contains("prefab not set in InstantiatePrefabOnLevelBuilt - Empty", Log);
		Transform first = level.transform.GetChild(2);
		Assert.Equal("Crate(Clone)", first.name);
		Assert.Equal(new Vector3(1, 2, 3), first.position);
		Assert.True(first.gameObject.active);
		Transform delayed = level.transform.GetChild(3);
		Assert.False(delayed.gameObject.active);
		Assert.True(later != null);

		// Later waits out its m_instantiateTime of 1 before it activates its copy and removes
		// itself, and ten frames are expected to cover that wait.
		Frames(10);
		Assert.True(delayed.gameObject.active);
		Assert.True(later == null);
	}

	[Fact]
	public void TvStaticTurnsAQuarterEachTimeItsTimerPassesOne()
	{
		GameObject set = Add("Tv");
		MeshRenderer screen = Add<MeshRenderer>("Screen", set);
		TvStatic tv = set.AddComponent<TvStatic>();
		tv.m_speed = 10f;
		tv.m_materialNormal = new Material("Normal");
		tv.m_materialBlend = new Material("Blend");
		tv.m_blend = true;

		// With m_speed 10 the three deltas add 0.5, 0.7 and 0.9, giving totals of 0.5, 1.2 and
		// 2.1. The asserts expect no turn and no material at first, then one quarter turn with the
		// blend material, then a second quarter turn.
		Frames(1, 0.05f);
		Assert.Null(screen.material);
		Frames(1, 0.07f);
		Assert.Equal(90f, screen.transform.localEulerAngles.y, 3);
		Assert.Equal("Blend", screen.material.name);
		Frames(1, 0.09f);
		Assert.Equal(180f, screen.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void ZomPodMarkersDropToTheGroundAndSortHighestFirst()
	{
		GameObject go = new GameObject("Marker");
		go.transform.position = new Vector3(4, 7, 2);
		ZomPodMarker a = go.AddComponent<ZomPodMarker>();
		Assert.Equal(new Vector3(4, 0, 2), a.transform.position);

		ZomPodMarker b = Add<ZomPodMarker>("B");
		ZomPodMarker c = Add<ZomPodMarker>("C");
		a.m_sortScore = 1f;
		b.m_sortScore = 5f;
		c.m_sortScore = 3f;
		List<ZomPodMarker> markers = new List<ZomPodMarker> { a, b, c };
		markers.Sort(ZomPodMarker.Sort);
		Assert.Equal(new[] { b, c, a }, markers);
	}

	[Fact]
	public void ZombieEnemyControllerGathersTheScenesZombies()
	{
		ZombieEnemy z1 = Add<ZombieEnemy>("Z1");
		ZombieEnemy z2 = Add<ZombieEnemy>("Z2");
		ZombieEnemyController controller = Add<ZombieEnemyController>("Enemies");
		// Late is created after the controller, so it is not among the zombies the controller
		// gathered.
		Add<ZombieEnemy>("Late");

		Assert.Same(controller, ZombieEnemyController.Instance());
		Assert.Equal(2, controller.GetNumZombies());
		Assert.Same(controller.transform, z1.transform.parent);
		controller.Remove(z1);
		Assert.Equal(1, controller.GetNumZombies());
		Assert.Same(z2, controller.GetZombie(0));
	}

	[Fact]
	public void PlayerSpawnBlockTurnsOnItsExtractionArea()
	{
		GameObject block = new GameObject("SpawnBlock");
		ExtractionArea area = Add<ExtractionArea>("ExtractionArea", block);
		PlayerSpawnBlock spawn = block.AddComponent<PlayerSpawnBlock>();
		area.gameObject.active = false;

		spawn.ActivateExtractionArea();
		Assert.True(area.gameObject.active);
		Assert.Same(area, spawn.GetExtractionArea());
	}

	[Fact]
	public void LogEnableDisableLogsWithTheFrameNumber()
	{
		LogEnableDisable logger = Add<LogEnableDisable>("Watched");
		// Enable is logged at frame 0, the deactivation after two frames, and the destroy on the
		// frame after that.
		Frames(2);
		logger.gameObject.active = false;
		Object.Destroy(logger.gameObject);
		Frames(1);

		Assert.Contains("OnEnable Watched (0)", Log);
		Assert.Contains("OnDisable Watched (2)", Log);
		Assert.Contains("OnDestroy Watched (3)", Log);
	}
}
