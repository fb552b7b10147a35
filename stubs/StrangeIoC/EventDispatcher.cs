// Replacement for StrangeIoC's event dispatcher (IEvent, IEventDispatcher, EventDispatcher, TmEvent).
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
	public interface ITriggerable
	{
		void Trigger(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// Carries only type and data, while StrangeIoC's IEvent also has a target.
	/// </summary>
	public interface IEvent
	{
		object type { get; set; }
		object data { get; set; }
	}

	public interface IEventDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
		void AddListener(object evt, Action callback);
		void AddListener(object evt, Action<IEvent> callback);
		void RemoveListener(object evt, Action callback);
		void RemoveListener(object evt, Action<IEvent> callback);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	public class TmEvent : IEvent
	{
		public object type { get; set; }
		public object data { get; set; }

		public TmEvent(object type, object data)
		{
			this.type = type;
			this.data = data;
		}
	}

	public class EventDispatcher : IEventDispatcher, ITriggerable
	{
		readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();
		internal readonly List<ITriggerable> triggerables = new List<ITriggerable>();

		public void Dispatch(object eventType)
		{
			Dispatch(eventType, null);
		}

		public void Dispatch(object eventType, object data)
		{
			Trigger(new TmEvent(eventType, data));
		}

		public void Trigger(IEvent evt)
		{
			foreach (ITriggerable t in triggerables.ToArray())
				t.Trigger(evt);
			List<Delegate> list;
			if (!listeners.TryGetValue(evt.type, out list))
				return;
			foreach (Delegate d in list.ToArray())
			{
				if (!list.Contains(d))
					continue;
				Action a = d as Action;
				if (a != null)
					a();
				else
					((Action<IEvent>)d)(evt);
			}
		}

		public void AddListener(object evt, Action callback)
		{
			Add(evt, callback);
		}

		public void AddListener(object evt, Action<IEvent> callback)
		{
			Add(evt, callback);
		}

		public void RemoveListener(object evt, Action callback)
		{
			Remove(evt, callback);
		}

		public void RemoveListener(object evt, Action<IEvent> callback)
		{
			Remove(evt, callback);
		}

		void Add(object evt, Delegate callback)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(evt, out list))
				listeners[evt] = list = new List<Delegate>();
			if (!list.Contains(callback))
				list.Add(callback);
		}

		void Remove(object evt, Delegate callback)
		{
			List<Delegate> list;
			if (listeners.TryGetValue(evt, out list))
				list.Remove(callback);
		}
	}
}
