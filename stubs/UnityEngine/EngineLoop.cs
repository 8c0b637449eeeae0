// Stand-in for the Unity engine (the player loop): frames, Unity messages, coroutines, Invoke and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Timer> s_Invokes = new List<Timer>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static double s_FixedTime;

		class Timer
		{
			public MonoBehaviour owner;
			public MethodInfo method;
			public double at;
		}

		// The live scene roots, in creation order.
		public static IEnumerable<GameObject> RootObjects { get { return s_Roots.ToArray(); } }

		// One frame, in Unity's order.
		public static void Frame(float deltaTime)
		{
			float scaled = deltaTime * Time.timeScale;
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = scaled;
			Time.s_Time += scaled;
			s_Components.RemoveAll(c => c.m_Destroyed);

			for (int i = 0; i < s_Components.Count; i++)
			{
				Component c = s_Components[i];
				if (!c.m_Started && c.m_Awoken && IsRunning(c))
				{
					c.m_Started = true;
					object result = Send(c, "Start");
					if (result is IEnumerator routine && c is MonoBehaviour mb)
						StartCoroutine(mb, routine, null);
				}
			}
			// Catches up every whole fixed step with no upper bound: from a caught-up state, a 1 s
			// frame with 0.02 s steps runs FixedUpdate 50 times. Unity caps the catch-up in one
			// frame through Time.maximumDeltaTime.
			while (s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
			{
				s_FixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToStarted("FixedUpdate");
			}
			Time.deltaTime = scaled;
			SendToStarted("Update");
			RunCoroutines(false);
			RunInvokes();
			Animator.TickAll(scaled);
			ParticleSystem.TickAll(scaled);
			SendToStarted("LateUpdate");
			RunCoroutines(true);
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (o)
					DestroyNow(o);
			}
		}

		static bool IsRunning(Component c)
		{
			return !c.m_Destroyed && c.IsEnabled && c.m_GameObject.activeInHierarchy;
		}

		static void SendToStarted(string message)
		{
			int count = s_Components.Count;
			for (int i = 0; i < count; i++)
			{
				Component c = s_Components[i];
				if (c.m_Started && IsRunning(c))
					Send(c, message);
			}
		}

		// Sends to every live component that woke up (OnApplicationQuit).
		internal static void Broadcast(string message)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (c.m_Awoken && !c.m_Destroyed)
					Send(c, message);
			}
		}

		internal static void Register(Component c)
		{
			if (!(c is Transform) && !c.m_GameObject.m_Template)
				s_Components.Add(c);
		}

		// A method by name, any access, the most derived first; argc parameters preferred, else 0 or 1.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (s_Methods.TryGetValue((type, name, argc), out MethodInfo found))
				return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						int n = m.GetParameters().Length;
						if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && (pass == 0 ? n == argc : n <= 1))
						{
							found = m;
							break;
						}
					}
				}
			}
			s_Methods[(type, name, argc)] = found;
			return found;
		}

		// Exceptions are logged and the loop goes on, as in Unity.
		internal static object Call(Component c, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static object Send(Component c, string message)
		{
			MethodInfo method = FindMethod(c.GetType(), message, 0);
			return method == null || method.GetParameters().Length != 0 ? null : Call(c, method, null);
		}

		// Awake (first time) then OnEnable, if the object is active in the hierarchy.
		internal static void Activate(Component c)
		{
			if (c is Transform || !c.IsAlive || !c.m_GameObject.activeInHierarchy)
				return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Send(c, "Awake");
			}
			if (!c.m_OnEnableCalled && c.IsAlive && c.IsEnabled && c.m_GameObject.activeInHierarchy)
			{
				c.m_OnEnableCalled = true;
				Send(c, "OnEnable");
			}
		}

		// Every component of the object, then its children: parent before children.
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray())
				Activate(c);
			foreach (Transform child in g.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.activeInHierarchy)
					Activate(child.m_GameObject);
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray())
				Disable(c, true);
			foreach (Transform child in g.m_Transform.m_Children.ToArray())
				Deactivate(child.m_GameObject);
		}

		static void Disable(Component c, bool stopCoroutines)
		{
			if (stopCoroutines && c is MonoBehaviour mb)
			{
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					Stop(co);
			}
			if (c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = false;
				Send(c, "OnDisable");
			}
		}

		internal static void HierarchyChanged(GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (wasActive && !now)
				Deactivate(g);
			else if (!wasActive && now)
				Activate(g);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.IsAlive)
				return;
			if (b.enabled)
				Activate(b);
			else
				Disable(b, false);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!s_DestroyQueue.Contains(o))
				s_DestroyQueue.Add(o);
		}

		// OnDisable (if enabled and active), OnDestroy, children with it.
		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroying)
				return;
			if ((o as GameObject ?? (o as Component)?.m_GameObject)?.m_Template == true)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			o.m_Destroying = true;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy)
					Deactivate(g);
				DestroyTree(g);
				Transform t = g.m_Transform;
				if (!ReferenceEquals(t.m_Parent, null))
					t.m_Parent.m_Children.Remove(t);
				else
					s_Roots.Remove(g);
			}
			else if (o is Transform)
			{
				o.m_Destroying = false;
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (o is Component c)
			{
				Disable(c, true);
				if (c.m_Awoken)
					Send(c, "OnDestroy");
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
			{
				o.m_Destroyed = true;
			}
		}

		static void DestroyTree(GameObject g)
		{
			g.m_Destroying = true;
			foreach (Component c in g.m_Components.ToArray())
			{
				c.m_Destroying = true;
				if (c.m_Awoken)
					Send(c, "OnDestroy");
			}
			foreach (Transform child in g.m_Transform.m_Children.ToArray())
				DestroyTree(child.m_GameObject);
			foreach (Component c in g.m_Components)
				c.m_Destroyed = true;
			g.m_Destroyed = true;
		}

		// Runs to the first yield at once.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (ReferenceEquals(owner.m_GameObject, null) || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			owner.m_Coroutines.Add(co);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Owner.m_Coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done)
				return;
			if (!more)
			{
				Stop(co);
				// Those waiting for it go on at once.
				foreach (Coroutine waiting in s_Coroutines.ToArray())
				{
					if (waiting.m_WaitFor == co && !waiting.m_Done && waiting.m_Owner.IsAlive && waiting.m_Owner.m_GameObject.activeInHierarchy)
						Step(waiting);
				}
				return;
			}
			object yielded = co.m_Routine.Current;
			co.m_YieldFrame = Time.frameCount;
			co.m_WaitFor = yielded as Coroutine;
			// Only WaitForSeconds, WaitForEndOfFrame and a Coroutine are told apart. Any other
			// yielded value, null included, resumes on the next frame's pass after Update. Unity
			// treats some other instructions differently: WaitForFixedUpdate, for one, waits for
			// the next FixedUpdate.
			if (yielded is WaitForSeconds w)
			{
				co.m_Wait = Coroutine.Wait.Seconds;
				co.m_ResumeTime = Time.s_Time + w.m_Seconds;
			}
			else if (yielded is WaitForEndOfFrame)
				co.m_Wait = Coroutine.Wait.EndOfFrame;
			else if (co.m_WaitFor != null)
				co.m_Wait = Coroutine.Wait.Routine;
			else
				co.m_Wait = Coroutine.Wait.NextFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
					continue;
				if (!co.m_Owner.IsAlive || !co.m_Owner.m_GameObject.activeInHierarchy)
				{
					Stop(co);
					continue;
				}
				bool later = co.m_YieldFrame < Time.frameCount;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.EndOfFrame:
						if (endOfFrame)
							Step(co);
						break;
					case Coroutine.Wait.NextFrame:
						if (!endOfFrame && later)
							Step(co);
						break;
					case Coroutine.Wait.Seconds:
						if (!endOfFrame && later && Time.s_Time >= co.m_ResumeTime)
							Step(co);
						break;
					case Coroutine.Wait.Routine:
						if (!endOfFrame && co.m_WaitFor.m_Done)
							Step(co);
						break;
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
		{
			MethodInfo method = FindMethod(owner.GetType(), methodName, 0);
			if (method == null || method.GetParameters().Length != 0)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new Timer { owner = owner, method = method, at = Time.s_Time + delay });
		}

		static void RunInvokes()
		{
			foreach (Timer timer in s_Invokes.ToArray())
			{
				if (!timer.owner.IsAlive)
					s_Invokes.Remove(timer);
				else if (Time.s_Time >= timer.at)
				{
					s_Invokes.Remove(timer);
					Call(timer.owner, timer.method, null);
				}
			}
		}
	}
}
