// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with the Awake, OnEnable,
// Start, Update, OnDisable and OnDestroy calls and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Components reach their object, transform and sibling components through m_gameObject, and
	/// behaviours keep awoken, enabled and started flags so the engine's Wake, Sleep, EngineUpdate
	/// and EngineDestroy calls become Awake, OnEnable, Start, Update, OnDisable and OnDestroy, each
	/// invoked by name through Messages.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

		public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }

		/// <summary>Called once a frame while its object is live; behaviours override it.</summary>
		internal virtual void EngineUpdate() { }

		/// <summary>Called when the component goes (OnDisable, OnDestroy for behaviours).</summary>
		internal virtual void EngineDestroy() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		internal bool m_awoken;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_gameObject != null && m_gameObject.Live && m_awoken)
				{
					if (value)
						OnEngineEnable();
					else
						OnEngineDisable();
				}
			}
		}

		internal bool Running { get { return m_enabled && m_awoken && !m_destroyed && m_gameObject.Live; } }

		/// <summary>Its object became live: a first Awake, then OnEnable if enabled.</summary>
		internal void Wake()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				OnEngineAwake();
			}
			if (m_enabled && !m_destroyed && m_gameObject.Live)
				OnEngineEnable();
		}

		/// <summary>Its object went inactive.</summary>
		internal void Sleep()
		{
			if (m_awoken && m_enabled)
				OnEngineDisable();
		}

		internal override void EngineDestroy()
		{
			if (m_awoken && m_enabled && m_gameObject.Live)
				OnEngineDisable();
			if (m_awoken)
				OnEngineDestroy();
		}

		internal virtual void OnEngineAwake() { }
		internal virtual void OnEngineEnable() { }
		internal virtual void OnEngineDisable() { }
		internal virtual void OnEngineDestroy() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		internal override void OnEngineAwake() { Messages.Call(this, "Awake", null, false); }

		internal override void OnEngineEnable() { Messages.Call(this, "OnEnable", null, false); }

		internal override void OnEngineDisable()
		{
			Messages.Call(this, "OnDisable", null, false);
			if (!m_gameObject.m_active)
				StopAllCoroutines();
		}

		internal override void OnEngineDestroy()
		{
			StopAllCoroutines();
			Messages.Call(this, "OnDestroy", null, false);
		}

		/// <summary>Start before the first Update.</summary>
		internal void EngineStart()
		{
			if (m_started || !Running)
				return;
			m_started = true;
			Messages.Call(this, "Start", null, false);
		}

		internal override void EngineUpdate()
		{
			if (m_started && Running)
				Messages.Call(this, "Update", null, false);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Messages.Find(GetType(), methodName).Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_waitingFor;
		internal int m_frame;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_doneFrame;

		/// <summary>
		/// Done once Time.frameCount reaches m_doneFrame, so with m_doneFrame left at 0 it is done
		/// from the start; Unity's isDone follows the real load instead.
		/// </summary>
		public bool isDone { get { return Time.frameCount >= m_doneFrame; } }
	}
}
