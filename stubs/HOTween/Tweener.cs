// Replacement for HOTween's Tweener, TweenParms and plug-ins: a tween moves its target's properties or fields to their end values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// HOTween defines many more ease types; this stub has only these three.
	/// </summary>
	public enum EaseType { Linear, EaseInCirc, EaseOutQuad }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;

		public TweenParms Prop(string name, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(name, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			delay = seconds;
			return this;
		}
	}

	public class PlugVector3X : Plugins.ABSTweenPlugin
	{
		readonly float end;

		public PlugVector3X(float endValue) { end = endValue; }

		internal override Vector3 End(Vector3 start) { return new Vector3(end, start.y, start.z); }
	}

	public class PlugVector3Y : Plugins.ABSTweenPlugin
	{
		readonly float end;

		public PlugVector3Y(float endValue) { end = endValue; }

		internal override Vector3 End(Vector3 start) { return new Vector3(start.x, end, start.z); }
	}

	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<PropTween> props = new List<PropTween>();
		bool started;
		float elapsed;
		internal float position;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			playing = true;
			HOTween.Add(this);
		}

		internal float Total
		{
			get { return parms.delay + duration; }
		}

		internal override void Advance(float dt)
		{
			elapsed = Math.Min(elapsed + dt, Total);
			GoTo(elapsed);
			if (elapsed >= Total) Kill();
		}

		internal void GoTo(float time)
		{
			position = time;
			if (target is UnityEngine.Object && !(UnityEngine.Object)target) return;
			if (!started)
			{
				if (time <= parms.delay && time < Total) return;
				started = true;
				foreach (KeyValuePair<string, object> prop in parms.props) props.Add(new PropTween(target, prop.Key, prop.Value));
			}
			float t = duration > 0f ? Math.Max(0f, Math.Min(1f, (time - parms.delay) / duration)) : 1f;
			if (parms.ease == EaseType.EaseInCirc) t = 1f - (float)Math.Sqrt(1f - t * t);
			else if (parms.ease == EaseType.EaseOutQuad) t = t * (2f - t);
			foreach (PropTween prop in props) prop.Set(t);
		}

		class PropTween
		{
			readonly object target;
			readonly PropertyInfo property;
			readonly FieldInfo field;
			readonly object from;
			readonly object to;
			readonly bool euler;

			internal PropTween(object target, string name, object endValue)
			{
				this.target = target;
				property = target.GetType().GetProperty(name);
				if (property == null) field = target.GetType().GetField(name);
				from = property != null ? property.GetValue(target, null) : field.GetValue(target);
				to = endValue;
				Plugins.ABSTweenPlugin plugin = endValue as Plugins.ABSTweenPlugin;
				if (plugin != null) to = plugin.End((Vector3)from);
				if (from is Quaternion && endValue is Vector3)
				{
					Vector3 start = ((Quaternion)from).eulerAngles;
					Vector3 end = (Vector3)endValue;
					from = start;
					to = new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y), start.z + DeltaAngle(start.z, end.z));
					euler = true;
				}
			}

			static float DeltaAngle(float a, float b)
			{
				return ((b - a) % 360f + 540f) % 360f - 180f;
			}

			internal void Set(float t)
			{
				object value;
				// A value of any type not matched below, such as a Quaternion given a Quaternion
				// end value, is left unchanged in this stub, while HOTween tweens such types
				// through its plug-ins.
				if (from is float) value = Mathf.Lerp((float)from, Convert.ToSingle(to), t);
				else if (from is int) value = (int)Math.Round(Mathf.Lerp((int)from, Convert.ToSingle(to), t));
				else if (from is Vector3) value = Vector3.Lerp((Vector3)from, (Vector3)to, t);
				else if (from is Vector2) value = Vector2.Lerp((Vector2)from, (Vector2)to, t);
				else if (from is Color) value = Color.Lerp((Color)from, (Color)to, t);
				else return;
				if (euler) value = Quaternion.Euler((Vector3)value);
				if (property != null) property.SetValue(target, value, null);
				else field.SetValue(target, value);
			}
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public abstract class ABSTweenPlugin
	{
		internal abstract UnityEngine.Vector3 End(UnityEngine.Vector3 start);
	}
}
