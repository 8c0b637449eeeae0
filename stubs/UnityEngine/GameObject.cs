// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// A prefab template: inert, never awake, not in the scene.
		internal bool m_Template;
		// The prefab element this object was built from (Instantiate builds from it).
		internal XElement m_Source;

		/// <summary>
		/// Any int is kept here, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is taken here, unlike Unity, which rejects a tag not defined in the Tag
		/// Manager with an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, null, false, false)
		{
		}

		internal GameObject(string name, Transform parent, bool template, bool rect)
		{
			this.name = name;
			m_Template = template;
			m_Transform = rect ? new RectTransform() : new Transform();
			Attach(m_Transform);
			m_Transform.Link(parent);
		}

		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				return m_ActiveSelf && !m_Template && !m_Destroyed
					&& (ReferenceEquals(m_Transform.m_Parent, null) || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			EngineLoop.HierarchyChanged(this, was);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return m_Components.Find(c => type.IsInstanceOfType(c));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Awake then OnEnable run at once when the object is active in the hierarchy.
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentInert(componentType);
			if (activeInHierarchy)
				EngineLoop.Activate(c);
			return c;
		}

		internal Component AddComponentInert(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(require.m_Type) == null)
					AddComponent(require.m_Type);
			}
			if (componentType == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform))
					m_Transform.ReplaceWith(new RectTransform());
				return m_Transform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Prefab.FillSerializedDefaults(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineLoop.Register(c);
		}

		// Calls the method (any access) on every component that has it.
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MethodInfo method = EngineLoop.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
				if (method == null || !c.IsAlive)
					continue;
				received = true;
				EngineLoop.Call(c, method, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only: "/Name" is a root named Name, "A/B" a path ending anywhere.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject root in EngineLoop.RootObjects)
			{
				GameObject found = Find(root.m_Transform, parts, rooted);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject Find(Transform t, string[] parts, bool rooted)
		{
			if (!t.m_GameObject.activeInHierarchy)
				return null;
			if (t.name == parts[parts.Length - 1] && MatchesUp(t, parts, rooted))
				return t.m_GameObject;
			foreach (Transform child in t.m_Children)
			{
				GameObject found = Find(child, parts, rooted);
				if (found != null)
					return found;
			}
			return null;
		}

		static bool MatchesUp(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
			{
				if (ReferenceEquals(t, null) || t.name != parts[i])
					return false;
			}
			return !rooted || ReferenceEquals(t, null);
		}
	}
}
