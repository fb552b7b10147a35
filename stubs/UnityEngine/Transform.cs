// Stand-in for UnityEngine's Transform (plain engine stand-in).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position
		{
			get { return p != null ? p.TransformPoint(lp) : lp; }
			set { lp = p != null ? p.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return p != null ? p.rotation * lr : lr; }
			set { lr = p != null ? Quaternion.Inverse(p.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return p != null ? Vector3.Scale(p.lossyScale, ls) : ls; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		internal Vector3 TransformPoint(Vector3 v)
		{
			v = lp + lr * Vector3.Scale(ls, v);
			return p != null ? p.TransformPoint(v) : v;
		}
		internal Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public void Rotate(Vector3 euler) { lr = lr * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == p) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (p != null) p.kids.Remove(this);
			p = parent;
			if (p != null) p.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.ActiveChanged(go, was);
		}
		public Transform root { get { return p != null ? p.root : this; } }
		public int childCount { get { return kids.Count; } }
		/// <summary>
		/// On an object with hostMade set, an index past the end adds blank children until that
		/// index exists, whereas Unity throws for an index out of range.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (go.hostMade && kids.Count <= index) Blank("Child" + kids.Count);
			return kids[index];
		}
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>
		/// A missing path segment under an object with hostMade set and asset unset creates a blank
		/// child, whereas Unity returns null.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform k = t.kids.FirstOrDefault(c => !c.dead && c.name == part);
				if (k == null && t.go.hostMade && !t.go.asset) k = t.Blank(part);
				if (k == null) return null;
				t = k;
			}
			return t;
		}
		Transform Blank(string name)
		{
			GameObject g = new GameObject(name);
			g.hostMade = true;
			g.transform.SetParent(this, false);
			return g.transform;
		}
		public IEnumerator GetEnumerator() { return kids.ToList().GetEnumerator(); }
	}
}
