using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Signals by name: SendSignal calls the method of that name on each object registered for it.
/// </summary>
public class SigslotController
{
	static Dictionary<string, List<object>> g_slots = new Dictionary<string, List<object>>();

	public static void RegisterSlot(object obj, string name)
	{
		if (!g_slots.ContainsKey(name))
		{
			g_slots[name] = new List<object>();
		}
		g_slots[name].Add(obj);
	}

	public static void UnRegisterSlot(object obj, string name)
	{
		if (g_slots.ContainsKey(name))
		{
			g_slots[name].Remove(obj);
		}
	}

	public static void SendSignal(string name)
	{
		SendSignal(name, null);
	}

	public static void SendSignal(string name, object arg)
	{
		if (!g_slots.ContainsKey(name))
		{
			return;
		}
		// A copy, as a slot may unregister while it is called.
		foreach (object obj in g_slots[name].ToArray())
		{
			MethodInfo method = obj.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method.Invoke(obj, method.GetParameters().Length == 0 ? null : new object[] { arg });
		}
	}
}
