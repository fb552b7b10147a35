// Stand-in for UnityEngine's MonoBehaviour, coroutines, Invoke and yield instructions (plain engine stand-in).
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
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, co => co.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, co => co == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.now + time, rate = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame, step;
		internal double until;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction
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
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double at;
			internal float rate;
		}
		internal static readonly List<Invocation> invokes = new List<Invocation>();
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
			if (y is IEnumerator) y = StartRoutine(co.owner, (IEnumerator)y, null);
			co.wait = y;
		}
		static bool Ready(Coroutine co, int phase)
		{
			object y = co.wait;
			if (y is WaitForFixedUpdate) return phase == 0 && fixedSteps > co.step;
			if (y is WaitForEndOfFrame) return phase == 2;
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
				if (!co.done && co.owner.dead) co.done = true;
				if (!co.done && Ready(co, phase)) Resume(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.dead) { invokes.Remove(i); continue; }
				if (Time.now < i.at - 1e-6 || !invokes.Contains(i)) continue;
				if (i.rate > 0) i.at += i.rate;
				else invokes.Remove(i);
				if (!Send(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
	}
}
