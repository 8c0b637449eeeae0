// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform, Space): the hierarchy and its maths, headless.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? point : m_Parent.InverseTransformPoint(point)) - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent))
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool was = m_GameObject.activeInHierarchy;
			Link(p);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
			}
			EngineLoop.HierarchyChanged(m_GameObject, was);
		}

		// Moves this transform under p (null: a scene root unless a template) without touching the values.
		internal void Link(Transform p)
		{
			if (!ReferenceEquals(m_Parent, null))
				m_Parent.m_Children.Remove(this);
			else
				EngineLoop.s_Roots.Remove(m_GameObject);
			m_Parent = p;
			if (!ReferenceEquals(p, null))
				p.m_Children.Add(this);
			else if (!m_GameObject.m_Template)
				EngineLoop.s_Roots.Add(m_GameObject);
		}

		// AddComponent<RectTransform>: the new transform takes this one's place.
		internal void ReplaceWith(Transform t)
		{
			t.m_LocalPosition = m_LocalPosition;
			t.m_LocalRotation = m_LocalRotation;
			t.m_LocalScale = m_LocalScale;
			t.m_GameObject = m_GameObject;
			t.m_Parent = m_Parent;
			List<Transform> siblings = m_Parent != null ? m_Parent.m_Children : null;
			if (siblings != null)
				siblings[siblings.IndexOf(this)] = t;
			foreach (Transform child in m_Children)
			{
				child.m_Parent = t;
				t.m_Children.Add(child);
			}
			m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = t;
			m_GameObject.m_Transform = t;
			m_Destroyed = true;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		// Searches the children by path ("A/B"), active or not.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.m_Children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		/// <summary>
		/// Walks a copy of the children taken at the call, so reparenting children inside the loop
		/// skips none, unlike Unity, whose enumerator reads the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}
	}

	// Anchors and pivot at the centre, as every RectTransform here has them.
	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// With no anchors or pivot to set, this is the whole width and height of the rectangle,
		/// unlike Unity, where sizeDelta is the size beyond the distance between the anchors.
		/// </summary>
		public Vector2 sizeDelta { get; set; }

		// Centred on the pivot.
		public Rect rect
		{
			get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 offsetMin
		{
			get { return (Vector2)localPosition - sizeDelta * 0.5f; }
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				localPosition += (Vector3)(offset * 0.5f);
			}
		}

		public Vector2 offsetMax
		{
			get { return (Vector2)localPosition + sizeDelta * 0.5f; }
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				localPosition += (Vector3)(offset * 0.5f);
			}
		}
	}
}
