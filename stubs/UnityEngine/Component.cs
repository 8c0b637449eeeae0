// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): components, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		// Lifecycle state kept by EngineLoop.
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.transform; } }

		internal override bool IsAlive { get { return !m_Destroyed && !ReferenceEquals(m_GameObject, null); } }

		internal bool IsEnabled { get { return !(this is Behaviour b) || b.enabled; } }

		public T GetComponent<T>()
		{
			return ReferenceEquals(m_GameObject, null) ? default(T) : m_GameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public MonoBehaviour()
		{
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		// The method is found by name (any access, the most derived override).
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return EngineLoop.StartCoroutine(this, EngineLoop.Call(this, method, args) as IEnumerator, methodName);
		}

		// Stops every coroutine started by that name on this behaviour.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
			{
				if (co.m_MethodName == methodName)
					EngineLoop.Stop(co);
			}
		}

		// Calls the method (any access) after time seconds of scaled time.
		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time);
		}
	}
}
