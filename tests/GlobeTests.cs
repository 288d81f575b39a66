using System.Linq;
using UnityEngine;
using Xunit;

public class GlobeTests : SceneTest
{
	/// <summary>The globe's data: locations (named, on the globe's surface at the given longitudes) under one controller.</summary>
	static GlobeLocationData[] Locations(params string[] names)
	{
		GameObject data = Add("GlobeData");
		GlobeLocationData[] locations = new GlobeLocationData[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			locations[i] = Add<GlobeLocationData>(names[i], data);
			locations[i].m_locationName = names[i];
			locations[i].transform.position = Quaternion.Euler(0, i * 30, 0) * Vector3.forward * 2160f;
		}
		data.AddComponent<GlobeDataController>();
		return locations;
	}

	[Fact]
	public void PopulationSliderFollowsTheWorldWithMoreDetailAtTheLowEnd()
	{
		GlobeLocationData[] cities = Locations("London", "Paris");
		cities[0].m_startPopulation = 3f;
		GameObject widget = Add("Population");
		UISlider slider = Add<UISlider>("Slider", widget);
		widget.AddComponent<GlobalPopulationWidget>();

		Frames(1);
		Assert.Equal(1f, slider.sliderValue);
		cities[0].m_population = 0.5f;
		cities[1].m_population = 0.5f;
		Frames(1);
		Assert.Equal(0.35f, slider.sliderValue, 4);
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
		Add<Camera>("GlobeCamera").transform.position = new Vector3(0, 0, -5000f);
		Add<GlobeCullingController>("Culling");
		MeshRenderer nearModel = Add<MeshRenderer>("Model", Add("Near"));
		nearModel.transform.parent.rotation = Quaternion.Euler(-90, 0, 0);
		nearModel.transform.parent.gameObject.AddComponent<GlobeCulledObject>();
		MeshRenderer farModel = Add<MeshRenderer>("Model", Add("Far"));
		farModel.transform.parent.rotation = Quaternion.Euler(90, 0, 0);
		GlobeCulledObject far = farModel.transform.parent.gameObject.AddComponent<GlobeCulledObject>();

		Frames(1);
		Assert.True(nearModel.enabled);
		Assert.False(farModel.enabled);
		Assert.False(far.IsRendering());

		far.gameObject.active = false;
		far.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Frames(1);
		Assert.False(farModel.enabled);
		far.gameObject.active = true;
		Frames(1);
		Assert.True(farModel.enabled);
	}

	[Fact]
	public void HelicopterModelsFollowTheHelicoptersAndTheProfile()
	{
		GlobeLocationData[] cities = Locations("Outpost");
		HelicopterDataController helicopters = Add<HelicopterDataController>("Helicopters");
		GameObject prefab = Engine.NewAsset("Huey");
		prefab.AddComponent<HelicopterData>().m_modelName = "HueyModel";
		GameObject model = Engine.NewAsset("HueyModel");
		model.AddComponent<HelicopterMapObject>();
		Engine.RegisterResource("Frontend15/HelicopterModels/HueyModel", model);
		HelicopterData first = helicopters.CreateHelicopter(prefab, "Huey", 0);
		GlobeHelicopterRenderer renderer = Add<GlobeHelicopterRenderer>("HelicopterRenderer");

		Frames(1);
		Assert.Equal(1, renderer.transform.childCount);
		Assert.Equal(cities[0].GetCoords(), renderer.transform.GetChild(0).position);
		HelicopterData second = helicopters.CreateHelicopter(prefab, "Huey", 0);
		Assert.Equal(2, renderer.transform.childCount);
		helicopters.RemoveHelicopter(first);
		Frames(1);
		Assert.Equal(1, renderer.transform.childCount);
		Assert.Equal(second.GetID(), renderer.transform.GetChild(0).GetComponent<HelicopterMapObject>().GetHelicopterID());

		Add<ProfileManager>("Profile");
		Frames(1);
		Assert.Equal(0, helicopters.GetNumHelicopters());
		Assert.Equal(0, renderer.transform.childCount);
		Object.Destroy(renderer.gameObject);
		Frames(1);
	}

	static GlobeLocationLink Link(GlobeLocationData a, GlobeLocationData b, float levelA)
	{
		GlobeLocationLink link = Add<GlobeLocationLink>(a.name + "-" + b.name);
		link.m_locationA = a;
		link.m_locationB = b;
		link.SetInfectionLevels(levelA, 0f);
		return link;
	}

	[Fact]
	public void InfectionLinesFollowTheGlobeAndDieAwayFromAZomPod()
	{
		GameObject lines = Add("InfectionLines");
		MeshFilter[] meshes = new MeshFilter[3];
		string[] names = { "Uninfected", "Infected", "Dying" };
		for (int i = 0; i < 3; i++)
		{
			meshes[i] = Add<MeshFilter>(names[i], lines);
			meshes[i].gameObject.AddComponent<MeshRenderer>();
		}
		lines.AddComponent<GlobeInfectionLineRenderer>();
		GlobeLocationData[] cities = Locations("Pod", "Clean", "Cut");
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
		Assert.Equal(2160f, ((verts[0] + verts[1]) * 0.5f).magnitude, 1);
		Assert.Equal(2160f * 1.001f, ((verts[4] + verts[5]) * 0.5f).magnitude, 1);
		Assert.True(meshes[2].renderer.enabled);

		cities[2].m_hasZomPod = true;
		cut.SetInfectionLevels(0.25f, 0f);
		Frames(1);
		Assert.Equal(20, meshes[1].mesh.triangles.Max() + 1);
		Assert.False(meshes[2].renderer.enabled);
	}
}
