// Stand-in for the Unity engine: Object, the base of everything in a scene, with Unity's rule that a
// destroyed object compares equal to null, and Instantiate, Destroy and the Find calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Removed at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		/// <summary>Copies a GameObject, or the GameObject of a component and returns the copy's component.</summary>
		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			return GameObject.Copy(c != null ? c.gameObject : (GameObject)original, c);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>The active objects of the type in the scene, as an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.active)
					continue;
				if (type.IsAssignableFrom(typeof(GameObject)))
					found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
						found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>The object (with its hierarchy) stays when a level loads.</summary>
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).m_keepOnLoad = true; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>Calls methods by name, as Unity's messages do.</summary>
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static MethodInfo Find(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
						return m;
			}
			return null;
		}

		/// <summary>Calls the method on the behaviour; one returning IEnumerator runs as a coroutine.</summary>
		public static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : null };
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is System.Collections.IEnumerator routine)
				target.StartCoroutine(routine);
			return true;
		}
	}
}
