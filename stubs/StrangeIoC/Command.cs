// Replacement for StrangeIoC's commands (Command, EventCommand, command binder: a new command per event).
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
	public interface ICommandBinding
	{
		ICommandBinding To<T>();
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind(object evt);
	}
}

namespace strange.extensions.command.impl
{
	public class Command
	{
		internal Action next;
		bool retained, executed;

		public virtual void Execute()
		{
		}

		public void Retain()
		{
			retained = true;
		}

		public void Release()
		{
			retained = false;
			if (executed)
				Next();
		}

		internal void Run()
		{
			Execute();
			executed = true;
			if (!retained)
				Next();
		}

		void Next()
		{
			Action n = next;
			next = null;
			if (n != null)
				n();
		}
	}

	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IEvent evt { get; set; }
	}

	public class CommandBinding : ICommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();

		public ICommandBinding To<T>()
		{
			commands.Add(typeof(T));
			return this;
		}
	}

	public class CommandBinder : ICommandBinder, ITriggerable
	{
		readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
		readonly InjectionBinder injectionBinder;

		public CommandBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public ICommandBinding Bind(object evt)
		{
			return bindings[evt] = new CommandBinding();
		}

		public void Trigger(IEvent evt)
		{
			CommandBinding b;
			if (bindings.TryGetValue(evt.type, out b))
				Run(b.commands.ToArray(), 0, evt);
		}

		void Run(Type[] commands, int i, IEvent evt)
		{
			if (i >= commands.Length)
				return;
			Command c = (Command)Activator.CreateInstance(commands[i]);
			injectionBinder.Inject(c, new Dictionary<Type, object> { { typeof(IEvent), evt } });
			// Each command starts only once the previous one finishes or is released, which
			// StrangeIoC does only for a binding marked InSequence; by default StrangeIoC runs all
			// bound commands at once.
			c.next = () => Run(commands, i + 1, evt);
			c.Run();
		}
	}
}
