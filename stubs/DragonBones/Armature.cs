// Stand-in for the DragonBones runtime's armature, slots, animation and world clock: an armature holds its slots and display and tells whether it plays.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
	public class Slot
	{
		public bool AutoVisibility = true;
		public bool Visible = true;
	}
}

namespace DragonBones.Display
{
	public class Armature
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		internal Armature(string name)
		{
			Display = new UnityArmatureDisplay(new GameObject(name));
			Animation = new Animation.ArmatureAnimation();
		}

		public object Display { get; private set; }
		public Animation.ArmatureAnimation Animation { get; private set; }

		public Slot GetSlot(string name)
		{
			Slot slot;
			// Any name yields a slot here, unlike DragonBones, which gives null for a name the
			// armature lacks.
			if (!slots.TryGetValue(name, out slot)) slots[name] = slot = new Slot();
			return slot;
		}

		public void SetDisplayRenderingLayer(string layer) { }

		/// <summary>
		/// Does nothing here, unlike DragonBones, where this advances the armature's animation.
		/// </summary>
		public void AdvanceTime(float passedTime) { }
	}

	public class UnityArmatureDisplay
	{
		internal UnityArmatureDisplay(GameObject display) { Display = display; }

		public GameObject Display { get; private set; }
	}
}

namespace DragonBones.Animation
{
	public class ArmatureAnimation
	{
		public float TimeScale = 1f;
		public bool IsPlaying { get; private set; }

		public void GotoAndPlay(string animationName, float fadeInTime, float duration, int playTimes)
		{
			IsPlaying = true;
		}
	}

	public class WorldClock
	{
		public static readonly WorldClock Clock = new WorldClock();

		public void Add(Display.Armature armature) { }

		public void Remove(Display.Armature armature) { }

		public void AdvanceTime(float passedTime) { }
	}
}
