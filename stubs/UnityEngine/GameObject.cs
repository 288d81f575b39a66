// Stand-in for the Unity engine: GameObject, the holder of components, with Unity 3's activation
// (active, SetActiveRecursively), component look-ups and messages sent by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Game objects own a list of components headed by their Transform and register with Engine
	/// when built; each object's own active flag and its place in the scene decide whether its
	/// behaviours wake, and Copy stands in for Instantiate by cloning a whole hierarchy and
	/// pointing references inside it at the copies.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_isAsset;
		internal bool m_keepOnLoad;
		Transform m_transform;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>In the scene (not a prefab or resource) and not destroyed.</summary>
		internal bool InScene
		{
			get
			{
				if (m_destroyed)
					return false;
				for (Transform t = m_transform; t != null; t = t.parent)
					if (t.gameObject.m_isAsset)
						return false;
				return true;
			}
		}

		internal bool Live { get { return m_active && InScene; } }

		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value)
					return;
				m_active = value;
				if (!InScene)
					return;
				foreach (Component c in m_components.ToArray())
				{
					if (c is Behaviour b)
					{
						if (value)
							b.Wake();
						else
							b.Sleep();
					}
				}
			}
		}

		/// <summary>Children first, as Unity 3 does: a parent's Awake and OnEnable find its children active.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in m_transform.Children())
				child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b && Live)
				b.Wake();
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !m_active)
				return;
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					found.Add(t);
			foreach (Transform child in m_transform.Children())
				child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in Descendants())
				received |= go.Send(methodName, value, true, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		/// <summary>This object and every object below it, in order.</summary>
		internal List<GameObject> Descendants()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].m_transform.Children())
					list.Add(child.gameObject);
			return list;
		}

		bool Send(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (m_active && !m_destroyed)
			{
				foreach (Component c in m_components.ToArray())
					if (c is MonoBehaviour mb && !c.m_destroyed)
						received |= Messages.Call(mb, methodName, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return received;
		}

		/// <summary>Copies the hierarchy and its components' fields (references within the copy point at the copy).</summary>
		internal static Object Copy(GameObject original, Component wanted)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> originals = original.Descendants();
			foreach (GameObject src in originals)
			{
				GameObject dst = new GameObject(src == original ? src.name + "(Clone)" : src.name);
				dst.m_active = false;
				map[src] = dst;
				map[src.m_transform] = dst.m_transform;
				foreach (Component c in src.m_components)
				{
					if (c is Transform || c.m_destroyed)
						continue;
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					dst.Attach(copy);
					map[c] = copy;
				}
			}
			foreach (GameObject src in originals)
			{
				GameObject dst = (GameObject)map[src];
				Transform st = src.m_transform;
				if (src != original)
					dst.m_transform.SetParentLocal((Transform)map[st.parent]);
				dst.m_transform.localPosition = st.localPosition;
				dst.m_transform.localRotation = st.localRotation;
				dst.m_transform.localScale = st.localScale;
				foreach (Component c in src.m_components)
					if (!(c is Transform) && !c.m_destroyed)
						CopyFields(c, map[c], map);
			}
			GameObject root = (GameObject)map[original];
			root.m_transform.position = original.m_transform.position;
			root.m_transform.rotation = original.m_transform.rotation;
			// All are active or not before any wakes, so an Awake finds the children as they are.
			foreach (GameObject src in originals)
				((GameObject)map[src]).m_active = src.m_active;
			foreach (GameObject src in originals)
				foreach (Component c in ((GameObject)map[src]).m_components.ToArray())
					if (c is Behaviour b && c.m_gameObject.Live)
						b.Wake();
			return wanted == null ? root : map[wanted];
		}

		/// <summary>
		/// Copies every instance field declared below Component, private and [NonSerialized] ones
		/// included, so a field of a type Unity cannot serialise, such as a Dictionary, ends up
		/// sharing the original's object; Unity's Instantiate copies only serialised fields and
		/// leaves the rest at their initial values.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType == typeof(MonoBehaviour) || (f.DeclaringType == typeof(Behaviour) && f.Name == "m_awoken"))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		/// <summary>As Unity serialises a copy: lists, arrays and [Serializable] classes of the game are copied by value.</summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is Array array && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is System.Collections.IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// A null field of a [Serializable] class stays null here, whereas Unity's serialiser
			// gives the copy a fresh instance of that class.
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
