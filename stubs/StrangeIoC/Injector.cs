// Replacement for StrangeIoC's injector (Inject/PostConstruct attributes, injection binder and bindings).
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
	public object name;

	public InjectAttribute()
	{
	}

	public InjectAttribute(object name)
	{
		this.name = name;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}

namespace strange.extensions.injector.api
{
	public interface IInjectionBinding
	{
		IInjectionBinding To<T>();
		IInjectionBinding To(object o);
		IInjectionBinding ToValue(object o);
		IInjectionBinding ToSingleton();
		IInjectionBinding ToName(object name);
		IInjectionBinding CrossContext();
	}

	public interface IInjector
	{
		object Inject(object target);
	}

	public interface ICrossContextInjectionBinder
	{
		IInjector injector { get; }
		IInjectionBinding Bind<T>();
		T GetInstance<T>();
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		internal readonly InjectionBinder binder;
		internal readonly Type key;
		internal object name;
		internal Type concrete;
		internal object value;
		internal bool isValue, singleton, cross, injected;

		internal InjectionBinding(InjectionBinder binder, Type key)
		{
			this.binder = binder;
			this.key = key;
		}

		public IInjectionBinding To<T>()
		{
			concrete = typeof(T);
			return this;
		}

		public IInjectionBinding To(object o)
		{
			return ToValue(o);
		}

		public IInjectionBinding ToValue(object o)
		{
			value = o;
			isValue = true;
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			singleton = true;
			return this;
		}

		public IInjectionBinding ToName(object name)
		{
			this.name = name;
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			if (!cross)
				binder.cross.Add(this);
			cross = true;
			return this;
		}
	}

	public class InjectionBinder : ICrossContextInjectionBinder, IInjector
	{
		static readonly Dictionary<Type, List<MemberInfo>> members = new Dictionary<Type, List<MemberInfo>>();
		readonly List<InjectionBinding> bindings = new List<InjectionBinding>();
		internal readonly List<InjectionBinding> cross;

		public InjectionBinder(InjectionBinder crossParent)
		{
			cross = crossParent != null ? crossParent.cross : new List<InjectionBinding>();
		}

		public IInjector injector { get { return this; } }

		public IInjectionBinding Bind<T>()
		{
			InjectionBinding b = new InjectionBinding(this, typeof(T));
			bindings.Add(b);
			return b;
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null);
		}

		static InjectionBinding Find(List<InjectionBinding> list, Type type, object name)
		{
			for (int i = list.Count - 1; i >= 0; i--)
				if (list[i].key == type && Equals(list[i].name, name))
					return list[i];
			return null;
		}

		public object GetInstance(Type type, object name)
		{
			InjectionBinding b = Find(bindings, type, name) ?? Find(cross, type, name);
			if (b == null)
				throw new InvalidOperationException("InjectionException: no binding for " + type.FullName + (name != null ? " named " + name : ""));
			if (b.isValue || (b.singleton && b.value != null))
			{
				if (!b.injected && b.value != null)
				{
					b.injected = true;
					b.binder.Inject(b.value);
				}
				return b.value;
			}
			Type t = b.concrete ?? b.key;
			if (t.IsAbstract)
				throw new InvalidOperationException("InjectionException: " + type.FullName + " is bound to no concrete type");
			// Only parameterless constructors work here. StrangeIoC can also inject constructor
			// arguments.
			object o = Activator.CreateInstance(t);
			if (b.singleton)
			{
				b.value = o;
				b.injected = true;
			}
			return b.binder.Inject(o);
		}

		public object Inject(object target)
		{
			return Inject(target, null);
		}

		internal object Inject(object target, Dictionary<Type, object> extra)
		{
			foreach (MemberInfo m in MembersOf(target.GetType()))
			{
				PropertyInfo p = m as PropertyInfo;
				FieldInfo f = m as FieldInfo;
				if (p == null && f == null)
				{
					((MethodInfo)m).Invoke(target, null);
					continue;
				}
				Type type = p != null ? p.PropertyType : f.FieldType;
				object name = ((InjectAttribute)m.GetCustomAttribute(typeof(InjectAttribute), false)).name;
				object value;
				if (name != null || extra == null || !extra.TryGetValue(type, out value))
					value = GetInstance(type, name);
				if (p != null)
					p.SetValue(target, value);
				else
					f.SetValue(target, value);
			}
			return target;
		}

		static List<MemberInfo> MembersOf(Type type)
		{
			List<MemberInfo> list;
			if (members.TryGetValue(type, out list))
				return list;
			list = new List<MemberInfo>();
			List<MemberInfo> post = new List<MemberInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MemberInfo m in t.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.IsDefined(typeof(InjectAttribute), false) && (m is PropertyInfo || m is FieldInfo))
						list.Add(m);
					else if (m is MethodInfo && m.IsDefined(typeof(PostConstructAttribute), false))
						post.Add(m);
				}
			list.AddRange(post);
			members[type] = list;
			return list;
		}
	}
}
