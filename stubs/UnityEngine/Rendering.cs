// Stand-in for the Unity engine: cameras, renderers, meshes, materials, colliders, animations and text
// assets. Nothing is drawn; the state the scripts set is kept so it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Cameras map points with a plain perspective from fieldOfView and Screen size; the other
	/// classes only hold what scripts set.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera on a live object.</summary>
		public static Camera main
		{
			// Any enabled camera counts here; Unity's Camera.main takes only a camera tagged
			// MainCamera.
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					Camera c = go.active ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		float Scale(float depth) { return depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * 2f / Screen.height; }

		/// <summary>Pixels from the bottom left, and z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float s = p.z == 0 ? 1f : Scale(p.z);
			return new Vector3(p.x / s + Screen.width * 0.5f, p.y / s + Screen.height * 0.5f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float s = Scale(position.z);
			Vector3 p = new Vector3((position.x - Screen.width * 0.5f) * s, (position.y - Screen.height * 0.5f) * s, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }

		/// <summary>
		/// An empty body: Unity stores the colour under the named property.
		/// </summary>
		public void SetColor(string propertyName, Color color) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;

		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		/// <summary>
		/// Hands out sharedMaterial itself, where Unity's getter first gives the renderer its own
		/// copy, so edits here reach every renderer sharing it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AnimationClip : Object
	{
		public float length;

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1f;
		public float time;
		internal bool m_playing;
	}

	/// <summary>Plays each clip for its length over the frames.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string name) { m_states[name] = new AnimationState { name = name, length = clip.length }; }

		public AnimationState this[string name] { get { return m_states.TryGetValue(name, out AnimationState s) ? s : null; } }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states.Values)
					if (s.m_playing)
						return true;
				return false;
			}
		}

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
				return false;
			foreach (AnimationState s in m_states.Values)
				s.m_playing = false;
			state.m_playing = true;
			if (state.time >= state.length && state.speed > 0)
				state.time = 0f;
			return true;
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if (state != null)
				state.time = 0f;
		}

		internal override void EngineUpdate()
		{
			if (!Running)
				return;
			foreach (AnimationState s in m_states.Values)
			{
				if (!s.m_playing)
					continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length || s.time < 0f)
				{
					s.time = Mathf.Clamp(s.time, 0f, s.length);
					s.m_playing = false;
				}
			}
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
