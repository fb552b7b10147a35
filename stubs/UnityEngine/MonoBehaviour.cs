// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (plain engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.Method(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, new object[0]), methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, co => co.method == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate { }
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame, step;
		internal double until;
		internal bool done;
	}
	public class AsyncOperation
	{
		internal string level;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; }
		public AsyncOperation() { allowSceneActivation = true; }
	}
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static partial class Engine
	{
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int fixedSteps;

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Resume(co);
			return co;
		}
		internal static void StopCoroutines(Component owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && (which == null || which(co))) co.done = true;
		}
		static void Resume(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Error(e); return; }
			if (co.done) return;
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.step = fixedSteps;
			if (y is WaitForSeconds) co.until = Time.now + ((WaitForSeconds)y).seconds;
			co.wait = y;
		}
		static bool Ready(Coroutine co, int phase)
		{
			object y = co.wait;
			if (y is WaitForFixedUpdate) return phase == 0 && fixedSteps > co.step;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (phase != 1 || Time.frameCount <= co.frame) return false;
			if (y is WaitForSeconds) return Time.now >= co.until - 1e-6;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return true;
		}
		static void RunCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				// Only a dead owner ends a coroutine here; Unity also stops every coroutine of a
				// behaviour whose game object is deactivated.
				if (!co.done && co.owner.dead) co.done = true;
				if (!co.done && Ready(co, phase)) Resume(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
