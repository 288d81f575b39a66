// Stand-in for the Unity engine: Transform, the parent/child hierarchy with local and world position,
// rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps local position, rotation and scale with parent and child links, deriving world values
	/// by walking up the parents.
	/// </summary>
	public sealed class Transform : Component, IEnumerable
	{
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		Vector3? m_localEuler;

		internal Transform() { }

		internal List<Transform> Children() { return new List<Transform>(m_children); }

		/// <summary>Setting it keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return m_parent; }
			// Keeps world position and rotation but not scale: localScale is left as is, whereas
			// Unity also adjusts it to keep the world scale.
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				SetParentLocal(value);
				position = pos;
				rotation = rot;
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null)
				value.m_children.Add(this);
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A child by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; m_localEuler = null; } }

		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_localEuler ?? m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); m_localEuler = value; }
		}

		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}
	}
}
