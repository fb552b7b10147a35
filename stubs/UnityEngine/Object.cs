// Stand-in for UnityEngine's Object, GameObject, Component and Behaviour (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool dead;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.dead, bn = (object)b == null || b.dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void DestroyObject(Object o) { Engine.Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static T FindObjectOfType<T>() where T : Object { return Engine.Live().OfType<T>().FirstOrDefault(); }
		internal Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++lastId;
			return o;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, hostMade, asset, keep;
		internal Func<GameObject> make;
		public string tag { get; set; }
		public int layer { get; set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			hostMade = Engine.hostBuild > 0;
			Engine.all.Add(this);
			comps.Add(new Transform { go = this });
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !asset && !dead && (transform.p == null || transform.p.go.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.ActiveChanged(this, was);
		}
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			Engine.Added(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in comps) if (!c.dead && t.IsInstanceOfType(c)) return c;
			// Unlike Unity, which returns null for a missing component, this stub adds and returns
			// a new component when the object was built by a registered scene or prefab factory
			// and the type carries BlankArt.
			if (!hostMade || asset || !t.IsDefined(typeof(BlankArtAttribute), false)) return null;
			Component blank = AddComponent(t);
			blank.blank = true;
			return blank;
		}
		public T[] GetComponents<T>() { return comps.Where(c => !c.dead).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		/// <summary>
		/// The options argument is ignored, so nothing is reported when no component receives the
		/// message, unlike Unity with SendMessageOptions.RequireReceiver.
		/// </summary>
		public void SendMessage(string method, SendMessageOptions options) { Engine.Message(this, method, null, false); }

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			IEnumerable<GameObject> candidates = name.StartsWith("/") ? Engine.Roots() : Engine.Roots().SelectMany(Engine.Tree);
			foreach (GameObject g in candidates)
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.kids.FirstOrDefault(k => !k.dead && k.name == parts[i] && k.go.activeInHierarchy);
				if (t != null) return t.go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that matches no active object gives null here; Unity throws when the tag is
			// not defined in its tag manager.
			return Engine.Roots().SelectMany(Engine.Tree).FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledSent, started, pending, blank;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (value) { if (awoken && go.activeInHierarchy) Engine.Awaken(this); }
				else if (enabledSent) { enabledSent = false; Engine.Send(this, "OnDisable"); }
			}
		}
	}
}
