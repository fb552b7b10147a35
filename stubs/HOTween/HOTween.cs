// Replacement for HOTween's HOTween class: runs the live tweens and sequences over the engine stand-in's frames.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static Updater updater;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return new Tweener(target, duration, parms);
		}

		/// <summary>
		/// Returns nothing here, whereas HOTween's Kill returns the number of tweens it killed.
		/// </summary>
		public static void Kill()
		{
			foreach (ABSTweenComponent tween in tweens.ToArray()) tween.Kill();
		}

		internal static void Add(ABSTweenComponent tween)
		{
			if (!updater)
			{
				tweens.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<Updater>();
			}
			tweens.Add(tween);
		}

		internal static void Remove(ABSTweenComponent tween)
		{
			tweens.Remove(tween);
		}

		class Updater : MonoBehaviour
		{
			void Update()
			{
				foreach (ABSTweenComponent tween in tweens.ToArray()) tween.Advance(Time.deltaTime);
			}

			void OnDestroy()
			{
				tweens.Clear();
			}
		}
	}

	public abstract class ABSTweenComponent
	{
		protected bool playing;

		internal abstract void Advance(float dt);

		public void Kill()
		{
			playing = false;
			HOTween.Remove(this);
		}
	}
}
