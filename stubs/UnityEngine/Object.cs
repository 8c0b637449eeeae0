// Stand-in for the Unity engine (UnityEngine.Object): names, "fake null" for destroyed objects, Instantiate and Destroy.
namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;
		internal bool m_Destroying;

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.name : m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.m_GameObject, null))
					c.m_GameObject.name = value;
				else
					m_Name = value;
			}
		}

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || !o.IsAlive;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Prefab.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Prefab.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Prefab.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Prefab.Instantiate(original, null, true, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj)
				EngineLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				EngineLoop.DestroyNow(obj);
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where the target object is kept when a new
		/// scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}
}
