using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the objects a scene would hold, adds the game's components, runs
/// frames and prints what the game does.
/// </summary>
static class Program
{
	static void Main()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-example");
		Directory.CreateDirectory(data);
		Engine.Reset(data);

		GameObject level = new GameObject("Level");
		GameObject prefab = Engine.NewAsset("Crate");
		GameObject marker = new GameObject("CrateMarker");
		marker.transform.parent = level.transform;
		marker.transform.position = new Vector3(2, 0, 5);
		marker.AddComponent<LogEnableDisable>();
		marker.AddComponent<InstantiatePrefabOnLevelBuilt>().m_prefab = prefab;
		for (int i = 0; i < 3; i++)
			new GameObject("Zombie" + i).AddComponent<ZombieEnemy>();
		ZombieEnemyController zombies = new GameObject("Enemies").AddComponent<ZombieEnemyController>();

		Engine.Step(1f / 30f);
		level.BroadcastMessage("OnLevelBuilt");
		Engine.Step(1f / 30f);
		foreach (Transform child in level.transform)
			Console.WriteLine("Level holds " + child.name + " at " + child.position);
		Console.WriteLine("Zombies under the controller: " + zombies.GetNumZombies());
	}
}
