// Replacement for StrangeIoC's contexts (Context, CrossContext, MVCSContext, ContextView, context keys and events).
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
	/// <summary>
	/// Only two keys here; StrangeIoC's ContextKeys also has CONTEXT and CONTEXT_VIEW.
	/// </summary>
	public enum ContextKeys
	{
		CONTEXT_DISPATCHER,
		CROSS_CONTEXT_DISPATCHER
	}

	public enum ContextEvent
	{
		START
	}
}

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour
	{
		public Context context { get; set; }

		protected virtual void OnDestroy()
		{
			if (context != null)
				context.OnRemove();
			context = null;
		}
	}

	public class Context
	{
		public static Context firstContext;

		public Context(MonoBehaviour view)
		{
			if (firstContext == null)
				firstContext = this;
			ContextView cv = view as ContextView;
			if (cv != null)
				cv.context = this;
			Start();
		}

		protected virtual void Start()
		{
		}

		public virtual void OnRemove()
		{
			if (firstContext == this)
				firstContext = null;
		}
	}

	public class CrossContext : Context
	{
		public CrossContext(MonoBehaviour view) : base(view)
		{
		}

		public ICrossContextInjectionBinder injectionBinder { get; private set; }

		internal InjectionBinder binder;

		protected IEventDispatcher crossContextDispatcher
		{
			get { return (IEventDispatcher)binder.GetInstance(typeof(IEventDispatcher), ContextKeys.CROSS_CONTEXT_DISPATCHER); }
		}

		protected override void Start()
		{
			CrossContext first = firstContext as CrossContext;
			injectionBinder = binder = new InjectionBinder(first != this && first != null ? first.binder : null);
			if (first == this || first == null)
				injectionBinder.Bind<IEventDispatcher>().ToValue(new EventDispatcher()).ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER).CrossContext();
		}
	}

	public class MVCSContext : CrossContext
	{
		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}

		public ICommandBinder commandBinder { get; private set; }
		public IMediationBinder mediationBinder { get; private set; }
		public IEventDispatcher dispatcher { get; private set; }

		protected override void Start()
		{
			base.Start();
			EventDispatcher local = new EventDispatcher();
			CommandBinder commands = new CommandBinder(binder);
			local.triggerables.Add(commands);
			dispatcher = local;
			commandBinder = commands;
			mediationBinder = new MediationBinder(binder);
			injectionBinder.Bind<IEventDispatcher>().ToValue(local).ToName(ContextKeys.CONTEXT_DISPATCHER);
			injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
			((EventDispatcher)crossContextDispatcher).triggerables.Add(local);
			mapBindings();
			dispatcher.Dispatch(ContextEvent.START);
		}

		protected virtual void mapBindings()
		{
		}

		public void AddView(View view)
		{
			((MediationBinder)mediationBinder).Add(view);
		}

		public override void OnRemove()
		{
			((EventDispatcher)crossContextDispatcher).triggerables.Remove((EventDispatcher)dispatcher);
			base.OnRemove();
		}
	}
}
