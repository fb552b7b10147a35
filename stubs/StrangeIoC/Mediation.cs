// Replacement for StrangeIoC's mediation (View, EventView, Mediator, EventMediator, mediation binder).
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinding
	{
		IMediationBinding To<T>();
	}

	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
	}
}

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		internal bool registeredWithContext;
		internal readonly List<Mediator> mediators = new List<Mediator>();

		protected virtual void Awake()
		{
			if (!registeredWithContext)
				Register(false);
		}

		protected virtual void Start()
		{
			if (!registeredWithContext)
				Register(true);
		}

		protected virtual void OnDestroy()
		{
			foreach (Mediator m in mediators.ToArray())
				m.OnRemove();
			mediators.Clear();
		}

		void Register(bool finalTry)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				ContextView cv = t.gameObject.GetComponent<ContextView>();
				MVCSContext context = cv != null ? cv.context as MVCSContext : null;
				if (context != null)
				{
					context.AddView(this);
					return;
				}
			}
			if (finalTry && Context.firstContext is MVCSContext)
				((MVCSContext)Context.firstContext).AddView(this);
		}
	}

	public class EventView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class Mediator : MonoBehaviour
	{
		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class MediationBinding : IMediationBinding
	{
		internal Type mediator;

		public IMediationBinding To<T>()
		{
			// Each call replaces the mediator type, so a view gets at most one mediator here;
			// StrangeIoC collects every To<T> on a binding and attaches each mediator.
			mediator = typeof(T);
			return this;
		}
	}

	public class MediationBinder : IMediationBinder
	{
		readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
		readonly InjectionBinder injectionBinder;

		public MediationBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public IMediationBinding Bind<T>()
		{
			return bindings[typeof(T)] = new MediationBinding();
		}

		internal void Add(View view)
		{
			view.registeredWithContext = true;
			foreach (View child in view.GetComponentsInChildren<View>(true))
				if (!child.registeredWithContext)
					Add(child);
			injectionBinder.Inject(view);
			MediationBinding b;
			if (!bindings.TryGetValue(view.GetType(), out b) || b.mediator == null)
				return;
			Mediator m = (Mediator)view.gameObject.AddComponent(b.mediator);
			injectionBinder.Inject(m, new Dictionary<Type, object> { { view.GetType(), view } });
			view.mediators.Add(m);
			m.OnRegister();
		}
	}
}
