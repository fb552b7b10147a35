// Replacement for HOTween's Sequence and SequenceParms: tweens and intervals played one after another, looped, then the completion callback.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only two loop types here; HOTween's LoopType also has YoyoInverse and Incremental.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	public class TweenEvent
	{
		public readonly object[] parms;

		internal TweenEvent(object[] parms) { this.parms = parms; }
	}

	public class SequenceParms
	{
		internal int loops = 1;
		internal LoopType loopType;
		internal Core.TweenDelegate.TweenCallback onComplete;
		internal Core.TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		public SequenceParms Loops(int count, LoopType type = LoopType.Restart)
		{
			loops = count;
			loopType = type;
			return this;
		}

		public SequenceParms OnComplete(Core.TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}

		public SequenceParms OnComplete(Core.TweenDelegate.TweenCallbackWParms callback, params object[] callbackParms)
		{
			onCompleteWParms = callback;
			onCompleteParms = callbackParms;
			return this;
		}
	}

	public class Sequence : ABSTweenComponent
	{
		readonly SequenceParms parms;
		readonly List<Tweener> items = new List<Tweener>();
		readonly List<float> starts = new List<float>();
		float duration;
		float elapsed;
		float last;
		int completedLoops;

		public Sequence(SequenceParms parms)
		{
			this.parms = parms;
			HOTween.Add(this);
		}

		public int loops
		{
			get { return parms.loops; }
			set { parms.loops = value; }
		}

		/// <summary>
		/// Returns nothing here, whereas HOTween's Append returns the sequence's new duration.
		/// </summary>
		public void Append(Tweener tween)
		{
			HOTween.Remove(tween);
			items.Add(tween);
			starts.Add(duration);
			duration += tween.Total;
		}

		/// <summary>
		/// Returns nothing here, whereas HOTween's AppendInterval returns the new duration.
		/// </summary>
		public void AppendInterval(float seconds)
		{
			duration += seconds;
		}

		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Restart()
		{
			GoTo(0f);
			elapsed = 0f;
			completedLoops = 0;
			playing = true;
		}

		public void Clear()
		{
			items.Clear();
			starts.Clear();
			duration = elapsed = last = 0f;
			completedLoops = 0;
			playing = false;
		}

		internal override void Advance(float dt)
		{
			if (!playing) return;
			elapsed += dt;
			while (elapsed >= duration)
			{
				GoTo(Backwards ? 0f : duration);
				completedLoops++;
				if (duration <= 0f || (parms.loops >= 0 && completedLoops >= parms.loops))
				{
					Kill();
					if (parms.onComplete != null) parms.onComplete();
					if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent(parms.onCompleteParms));
					return;
				}
				elapsed -= duration;
				if (parms.loopType == LoopType.Restart) GoTo(0f);
			}
			GoTo(Backwards ? duration - elapsed : elapsed);
		}

		bool Backwards
		{
			get { return parms.loopType == LoopType.Yoyo && completedLoops % 2 == 1; }
		}

		void GoTo(float time)
		{
			bool back = time < last;
			last = time;
			for (int k = 0; k < items.Count; k++)
			{
				int i = back ? items.Count - 1 - k : k;
				float local = Math.Max(0f, Math.Min(items[i].Total, time - starts[i]));
				if (local != items[i].position) items[i].GoTo(local);
			}
		}
	}
}
