using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for a test: a fresh scene with its own data folder, objects built as a
/// scene would hold them, frames stepped, and the log read back.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string m_dataPath;
	readonly StringWriter m_log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected SceneTest()
	{
		m_dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_dataPath);
		Engine.Reset(m_dataPath);
		Console.SetOut(m_log);
	}

	public virtual void Dispose()
	{
		Console.SetOut(m_console);
		Directory.Delete(m_dataPath, true);
	}

	/// <summary>What the game logged so far.</summary>
	protected string Log { get { return m_log.ToString(); } }

	protected static GameObject Add(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Add(name, parent).AddComponent<T>();
	}

	protected static void Frames(int count, float dt = 0.1f)
	{
		Engine.Step(dt, count);
	}
}
