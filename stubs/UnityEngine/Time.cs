// Stand-in for the Unity engine (UnityEngine.Time, Coroutine and the yield instructions): time kept by EngineLoop.
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get { return (float)s_Time; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true in this stub, unlike Unity, where it turns true only when the operation has
		/// finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_YieldFrame;
		internal double m_ResumeTime;
		internal Coroutine m_WaitFor;

		internal Coroutine()
		{
		}
	}
}
