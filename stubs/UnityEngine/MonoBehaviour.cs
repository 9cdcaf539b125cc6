// Stand-in for Unity's MonoBehaviour, coroutines, yield instructions and Time, driven by Runtime's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool live;
		internal bool started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Runtime.CallMethod(this, methodName, value, value != null) as IEnumerator;
			if (routine == null) return null;
			return Runtime.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines.Where(c => c.routine == routine)) c.stopped = true; }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.Where(c => c.methodName == methodName)) c.stopped = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in routines) c.stopped = true; }

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Runtime.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Runtime.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Runtime.IsInvoking(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal bool stopped;
		internal object waitingOn;
		internal int waitFrame;
		internal double resumeTime;
		internal bool finished { get { return done || stopped; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps straight from 0 to 1 here, while Unity reports intermediate progress during a
		/// load.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		internal static double now;
		internal static double levelLoadTime;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Always equals deltaTime in this stub, whereas Unity's unscaled value ignores timeScale.
		/// </summary>
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
		/// <summary>
		/// Same clock as time here; Unity's realtimeSinceStartup is wall-clock time and is not
		/// affected by timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
		public static int frameCount { get; internal set; }
	}
}
