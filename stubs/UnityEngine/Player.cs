// Stand-in for the Unity engine: the player's static services (Time, Input, Application, Screen,
// SystemInfo, PlayerPrefs, Resources, Debug, Random, Gizmos) as on an Android phone.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.s_keysDown.Contains(key); }

		public static LocationService location { get; internal set; } = new LocationService();
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	/// <summary>The phone's GPS: a search begun with Start answers on the next frame, Running with the fix the host set with SetFix, or Failed when it set none.</summary>
	public class LocationService
	{
		bool m_hasFix;
		LocationInfo m_fix;
		int m_startFrame = -1;

		/// <summary>The host's part: the fix the next searches find (found false: GPS off or no signal).</summary>
		public void SetFix(bool found, float latitude, float longitude)
		{
			m_hasFix = found;
			m_fix = new LocationInfo { latitude = latitude, longitude = longitude };
		}

		public void Start() { m_startFrame = Time.frameCount; }

		public void Stop() { m_startFrame = -1; }

		public LocationServiceStatus status
		{
			get
			{
				if (m_startFrame < 0)
					return LocationServiceStatus.Stopped;
				if (Time.frameCount <= m_startFrame)
					return LocationServiceStatus.Initializing;
				return m_hasFix ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
			}
		}

		public LocationInfo lastData { get { return status == LocationServiceStatus.Running ? m_fix : new LocationInfo(); } }
	}

	public enum RuntimePlatform { Android }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>False when the package was changed after it was built; the host may set it.</summary>
		public static bool genuine { get; set; } = true;

		/// <summary>The phone's network; the host may set it.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The level loaded last.</summary>
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>At the end of the frame the scene empties but for the objects kept with DontDestroyOnLoad, the level's objects are built (Engine.RegisterLevel), and every object is sent OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name) { Engine.s_levelToLoad = name; }

		/// <summary>A folder the host chooses (Engine.Reset).</summary>
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	/// <summary>The phone's screen.</summary>
	public static class Screen
	{
		public static int width { get; } = 800;
		public static int height { get; } = 480;
		public static float dpi { get; } = 240f;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	/// <summary>What the phone reports about itself.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get; } = "Phone";
		public static string graphicsDeviceName { get; } = "GPU";
		public static string graphicsDeviceVendor { get; } = "Vendor";
		public static int graphicsMemorySize { get; } = 256;
		public static int processorCount { get; } = 2;
		public static int systemMemorySize { get; } = 1024;
	}

	public static class QualitySettings
	{
		/// <summary>0 draws textures at full size, 1 at half, 2 at a quarter.</summary>
		public static int masterTextureLimit { get; set; }
	}

	/// <summary>Key/value pairs kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			s_values = new Dictionary<string, string>();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					s_values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
		}

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return s_values.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in s_values)
				lines.Add(p.Key + "\t" + p.Value.Replace("\n", "\\n"));
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}
	}

	/// <summary>Assets the host registered by path (Engine.RegisterResource), else the text files the game ships under Resources/ (embedded in its assembly as "Resources/path").</summary>
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			if (!Engine.s_resources.TryGetValue(path, out Object o))
			{
				foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					using (Stream s = a.IsDynamic ? null : a.GetManifestResourceStream("Resources/" + path))
						if (s != null)
							o = new TextAsset(new StreamReader(s).ReadToEnd());
				}
			}
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>Done on the next frame.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_doneFrame = Time.frameCount + 1 }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void Log(object message, Object context) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		/// <summary>From min up to but not including max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}

	/// <summary>The editor's drawing aids: nothing is drawn on a phone.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawCube(Vector3 center, Vector3 size) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }

		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>The phone's Java classes: they answer what the host set with SetStatic and SetCall.</summary>
	public class AndroidJavaClass : IDisposable
	{
		static readonly Dictionary<string, object> s_statics = new Dictionary<string, object>();
		static readonly Dictionary<string, Func<object[], object>> s_calls = new Dictionary<string, Func<object[], object>>();
		readonly string m_className;

		public AndroidJavaClass(string className) { m_className = className; }

		public static void SetStatic(string className, string field, object value) { s_statics[className + "." + field] = value; }

		public static void SetCall(string className, string method, Func<object[], object> answer) { s_calls[className + "." + method] = answer; }

		public T GetStatic<T>(string field) { return s_statics.TryGetValue(m_className + "." + field, out object v) ? (T)v : default(T); }

		public T CallStatic<T>(string method, params object[] args)
		{
			return s_calls.TryGetValue(m_className + "." + method, out Func<object[], object> f) ? (T)f(args) : default(T);
		}

		public void Dispose() { }
	}
}
