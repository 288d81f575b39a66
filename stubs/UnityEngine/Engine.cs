// Stand-in for the Unity engine: the player's frame loop. The host (the example or a test) calls
// Engine.Step for each frame, queues key presses and registers resources and levels; this is the
// host's side.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_toDestroy = new List<Object>();
		internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, System.Action> s_levels = new Dictionary<string, System.Action>();
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysQueued = new HashSet<KeyCode>();
		internal static string s_levelToLoad;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Empties the scene and resets time, input, resources and levels (a fresh start of the player): the old objects count as destroyed.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_toDestroy.Clear();
			s_resources.Clear();
			s_levels.Clear();
			s_keysDown.Clear();
			s_keysQueued.Clear();
			s_levelToLoad = null;
			Application.loadedLevelName = "";
			QuitRequested = false;
			Input.location = new LocationService();
			Time.Reset();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Reload();
		}

		/// <summary>Builds an object that is an asset (a prefab or resource): it stays out of the scene.</summary>
		public static GameObject NewAsset(string name)
		{
			GameObject go = new GameObject(name);
			go.m_isAsset = true;
			return go;
		}

		public static void RegisterResource(string path, Object asset) { s_resources[path] = asset; }

		/// <summary>The level of that name holds what build makes: it runs on the load, before OnLevelWasLoaded, as the level's scene would.</summary>
		public static void RegisterLevel(string name, System.Action build) { s_levels[name] = build; }

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { s_keysQueued.Add(key); }

		/// <summary>Sends the message to every live object, as the player does for OnApplicationFocus and the like.</summary>
		public static void SendToAll(string methodName, object value)
		{
			foreach (GameObject go in SceneObjects())
				go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>One frame: time moves on, pending Starts run, then Updates, coroutines, and destroys.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			s_keysDown.Clear();
			s_keysDown.UnionWith(s_keysQueued);
			s_keysQueued.Clear();
			List<Component> components = new List<Component>();
			foreach (GameObject go in SceneObjects())
				components.AddRange(go.m_components);
			foreach (Component c in components)
				if (c is MonoBehaviour mb)
					mb.EngineStart();
			foreach (Component c in components)
				if (!c.m_destroyed && c.m_gameObject.Live)
					c.EngineUpdate();
			RunCoroutines();
			DestroyDue();
			if (s_levelToLoad != null)
				LoadLevel();
		}

		static void LoadLevel()
		{
			string name = s_levelToLoad;
			s_levelToLoad = null;
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.m_keepOnLoad)
					DestroyNow(go);
			Application.loadedLevelName = name;
			if (s_levels.TryGetValue(name, out System.Action build))
				build();
			SendToAll("OnLevelWasLoaded", null);
		}

		public static void Step(float dt, int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step(dt);
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (go.InScene)
					list.Add(go);
			return list;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null))
				s_toDestroy.Add(obj);
		}

		static void DestroyDue()
		{
			List<Object> due = new List<Object>(s_toDestroy);
			s_toDestroy.Clear();
			foreach (Object obj in due)
				DestroyNow(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> all = go.Descendants();
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (!c.m_destroyed)
							c.EngineDestroy();
				go.transform.SetParentLocal(null);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components)
						c.m_destroyed = true;
					g.m_destroyed = true;
					s_objects.Remove(g);
				}
			}
			else if (obj is Component comp)
			{
				comp.EngineDestroy();
				comp.m_destroyed = true;
				comp.m_gameObject.m_components.Remove(comp);
			}
			else
				obj.m_destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_name = name };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == owner && (name == null || co.m_name == name))
					co.m_done = true;
			s_coroutines.RemoveAll(co => co.m_done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_frame == Time.frameCount || !Ready(co.m_waitingFor))
					continue;
				Advance(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}

		static bool Ready(object waitingFor)
		{
			if (waitingFor is float until)
				return Time.time >= until;
			if (waitingFor is AsyncOperation op)
				return op.isDone;
			if (waitingFor is Coroutine other)
				return other.m_done;
			return true;
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		static void Advance(Coroutine co)
		{
			co.m_frame = Time.frameCount;
			while (co.m_stack.Count > 0)
			{
				if (co.m_done || co.m_owner.m_destroyed)
				{
					co.m_done = true;
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				if (!top.MoveNext())
				{
					co.m_stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				co.m_waitingFor = current is WaitForSeconds w ? (object)(Time.time + w.m_seconds) : current;
				return;
			}
			co.m_done = true;
		}
	}
}
