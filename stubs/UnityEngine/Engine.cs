// Stand-in for the Unity player loop: the host's handle on scenes, prefabs, frames and input (plain engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static string dataPath;
		public static string DataPath
		{
			get { return dataPath ?? (dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceDog")); }
			set { dataPath = value; }
		}
		public static string CurrentScene { get; private set; }
		public static string LastURL { get; internal set; }
		public static GameObject[] Objects { get { return Roots().ToArray(); } }

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static int hostBuild, deferring;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static List<Component> pending = new List<Component>();
		static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string nextLevel;
		static bool inFrame;
		static double fixedAcc;
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> make) { prefabs[path] = make; assets.Remove(path); }
		public static void LoadFirstScene(string name) { LoadNow(name); }
		public static void Touch(float x, float y)
		{
			if (!Input.hostHeld) Input.pressed = true;
			Input.hostHeld = true;
			Input.hostPos = new Vector3(x, y, 0);
		}
		public static void Release() { Input.hostHeld = false; }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.now += Time.deltaTime;
				Input.NextFrame();
				foreach (MonoBehaviour b in Behaviours()) Begin(b);
				fixedAcc += Time.deltaTime;
				while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
				{
					fixedAcc -= Time.fixedDeltaTime;
					Time.inFixed = true;
					try { Phase("FixedUpdate"); Physics2D.Step(); }
					finally { Time.inFixed = false; }
					fixedSteps++;
					RunCoroutines(0);
				}
				Phase("Update");
				RunCoroutines(1);
				Phase("LateUpdate");
			}
			finally { inFrame = false; }
			foreach (Object o in doomed.ToList()) DestroyNow(o);
			doomed.Clear();
			foreach (AsyncOperation op in loads.ToList())
			{
				// Progress rises a fixed 0.3 per frame here instead of following real loading
				// work; as in Unity, it holds at 0.9 until allowSceneActivation is set.
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation) { loads.Remove(op); nextLevel = op.level; op.progress = 1; op.isDone = true; }
			}
			if (nextLevel != null)
			{
				string n = nextLevel;
				nextLevel = null;
				LoadNow(n);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in Roots()) DestroyNow(g);
			all.Clear(); scenes.Clear(); prefabs.Clear(); assets.Clear(); pending.Clear(); doomed.Clear(); loads.Clear();
			coroutines.Clear();
			nextLevel = null; CurrentScene = null; LastURL = null;
			hostBuild = deferring = fixedSteps = 0;
			fixedAcc = 0;
			Time.Reset(); Input.Reset(); Physics2D.Reset(); Camera.cached = null;
		}

		static void LoadNow(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: the host did not register it.");
				return;
			}
			foreach (GameObject g in Roots()) if (!g.keep) DestroyNow(g);
			CurrentScene = name;
			hostBuild++;
			deferring++;
			try { build(); }
			finally { hostBuild--; EndDefer(); }
		}

		internal static GameObject Prefab(string path)
		{
			GameObject a;
			Func<GameObject> make;
			if (assets.TryGetValue(path, out a)) return a;
			if (!prefabs.TryGetValue(path, out make)) return null;
			hostBuild++;
			deferring++;
			try
			{
				a = make();
				foreach (GameObject g in Tree(a)) g.asset = true;
				a.name = path.Substring(path.LastIndexOf('/') + 1);
				a.make = make;
				assets[path] = a;
			}
			finally { hostBuild--; EndDefer(); }
			return a;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component c = original as Component;
			GameObject g = original as GameObject ?? (c != null ? c.go : null);
			if (g == null) return original.Copy();
			GameObject r;
			deferring++;
			try
			{
				// A prefab asset is rebuilt by rerunning its factory, so changes made to the asset
				// object after it was first loaded do not reach the copy, unlike Unity, which
				// clones the asset's current state.
				if (g.make != null)
				{
					hostBuild++;
					try { r = g.make(); }
					finally { hostBuild--; }
				}
				else r = Clone(g);
				r.name = g.name + "(Clone)";
				if (position != null) { r.transform.position = position.Value; r.transform.rotation = rotation.Value; }
			}
			finally { EndDefer(); }
			return c != null ? (Object)r.GetComponent(c.GetType()) : r;
		}

		static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			GameObject r = CloneTree(source, map);
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Copies every public field except delegates, sharing reference-type
						// values, and non-public fields only on UnityEngine types; Unity instead
						// copies serialized fields, which include private [SerializeField] ones,
						// deep-copies serializable classes and lists, and leaves unserializable
						// public fields such as dictionaries at their defaults.
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (t.Namespace != "UnityEngine" && !f.IsPublic)) continue;
						object v = f.GetValue(pair.Key);
						Object m;
						if (v is Object && map.TryGetValue((Object)v, out m)) v = m;
						f.SetValue(pair.Value, v);
					}
			}
			return r;
		}

		static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
		{
			GameObject d = new GameObject(s.name) { tag = s.tag, layer = s.layer, hostMade = s.hostMade, self = s.self };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localRotation = s.transform.localRotation;
			d.transform.localScale = s.transform.localScale;
			foreach (Component c in s.comps.Skip(1).Where(c => !c.dead))
			{
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = d;
				d.comps.Add(k);
				map[c] = k;
				Added(k);
			}
			foreach (Transform t in s.transform.kids.Where(t => !t.dead)) CloneTree(t.go, map).transform.SetParent(d.transform, false);
			return d;
		}

		internal static void Destroy(Object o)
		{
			if (o == null) return;
			if (!inFrame) DestroyNow(o);
			else if (!doomed.Contains(o)) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (c is Transform) { Console.Error.WriteLine("Destroying the transform component is not permitted."); return; }
			List<Component> cs = g != null ? Tree(g).SelectMany(x => x.comps).ToList() : c != null ? new List<Component> { c } : new List<Component>();
			foreach (Component k in cs) if (k.enabledSent) { k.enabledSent = false; Send(k, "OnDisable"); }
			foreach (Component k in cs) if (k.awoken && !k.dead) Send(k, "OnDestroy");
			foreach (Component k in cs) k.dead = true;
			if (c != null) c.go.comps.Remove(c);
			if (g != null)
			{
				foreach (GameObject x in Tree(g)) x.dead = true;
				if (g.transform.p != null) g.transform.p.kids.Remove(g.transform);
				all.RemoveAll(x => x.dead);
			}
			o.dead = true;
		}

		internal static List<GameObject> Roots() { return all.Where(g => !g.dead && !g.asset && g.transform.p == null).ToList(); }
		internal static List<GameObject> Tree(GameObject g)
		{
			var list = new List<GameObject>();
			Collect(g, list);
			return list;
		}
		static void Collect(GameObject g, List<GameObject> list)
		{
			if (g.dead) return;
			list.Add(g);
			foreach (Transform k in g.transform.kids) Collect(k.go, list);
		}
		internal static IEnumerable<Component> Live()
		{
			return Roots().SelectMany(Tree).Where(g => g.activeInHierarchy).SelectMany(g => g.comps.ToList()).Where(c => !c.dead);
		}
		static List<MonoBehaviour> Behaviours() { return Live().OfType<MonoBehaviour>().ToList(); }

		internal static void Added(Component c)
		{
			if (deferring > 0) { c.pending = true; pending.Add(c); }
			else Awaken(c);
		}
		static void EndDefer()
		{
			if (--deferring > 0) return;
			var mine = new HashSet<Component>(pending);
			pending = new List<Component>();
			if (mine.Count == 0) return;
			foreach (GameObject g in Roots().SelectMany(Tree).ToList())
				foreach (Component c in g.comps.ToList())
					if (mine.Remove(c) && c.pending) { c.pending = false; Awaken(c); }
			foreach (Component c in mine) c.pending = false;
		}
		internal static void Awaken(Component c)
		{
			if (c.dead || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			Behaviour b = c as Behaviour;
			if (!c.dead && (b == null || b.enabled) && !c.enabledSent && c.go.activeInHierarchy) { c.enabledSent = true; Send(c, "OnEnable"); }
		}
		internal static void ActiveChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (now == was) return;
			foreach (GameObject x in Tree(g))
				foreach (Component c in x.comps.ToList())
				{
					if (now) { if (!c.pending) Awaken(c); }
					else if (!c.go.activeInHierarchy)
					{
						if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
						StopCoroutines(c, null);
					}
				}
		}
		static void Begin(MonoBehaviour b)
		{
			if (b.started || !b.awoken || b.dead || !b.enabled || !b.go.activeInHierarchy) return;
			b.started = true;
			Send(b, "Start");
		}
		static void Phase(string name)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				Begin(b);
				if (b.started && !b.dead && b.enabled && b.go.activeInHierarchy) Send(b, name);
			}
		}

		internal static MethodInfo Method(Type type, string name, int argc)
		{
			var key = Tuple.Create(type, name, argc);
			MethodInfo m = null;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(i => i.Name == name && i.GetParameters().Length == argc && !i.IsGenericMethodDefinition);
			return methods[key] = m;
		}
		internal static void Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour) || c.dead) return;
			MethodInfo m = Method(c.GetType(), name, args.Length);
			if (m == null && args.Length == 1) { m = Method(c.GetType(), name, 0); args = new object[0]; }
			if (m == null) return;
			try
			{
				IEnumerator e = m.Invoke(c, args) as IEnumerator;
				if (e != null) ((MonoBehaviour)c).StartCoroutine(e);
			}
			catch (TargetInvocationException x) { Error(x.InnerException); }
			catch (ArgumentException x) { Error(x); }
		}
		internal static void Message(GameObject g, string name, object value, bool hasValue)
		{
			if (g == null || !g.activeInHierarchy) return;
			bool outside = !inFrame;
			inFrame = true;
			try { foreach (Component c in g.comps.ToList()) Send(c, name, hasValue ? new[] { value } : new object[0]); }
			finally { inFrame = !outside; }
			if (outside) { foreach (Object o in doomed.ToList()) DestroyNow(o); doomed.Clear(); }
		}
		internal static void Error(Exception e) { Console.Error.WriteLine(e); }
	}
}
