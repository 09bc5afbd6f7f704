// Stand-in for Unity's UnityEngine.Transform (engine, plain stand-in).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform par;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Quaternion localRotation
		{
			get { return lr; }
			set { lr = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value; }
		}

		/// <summary>
		/// Unity's localEulerAngles can also be read; this stub only has a setter, which replaces
		/// localRotation with Quaternion.Euler of the angles.
		/// </summary>
		public Vector3 localEulerAngles { set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}

		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public Transform root { get { return par == null ? this : par.root; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par)
			{
				return;
			}
			if (p != null && p.IsChildOf(this))
			{
				Debug.LogError("SetParent: a transform cannot be parented under itself or its children.");
				return;
			}
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			if (par != null)
			{
				go.home = root.go.home;
				par.kids.Remove(this);
			}
			par = p;
			if (p != null)
			{
				p.kids.Add(this);
			}
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(s.x == 0 ? wsc.x : wsc.x / s.x, s.y == 0 ? wsc.y : wsc.y / s.y, s.z == 0 ? wsc.z : wsc.z / s.z);
			}
			Engine.Refresh(go, true);
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.par)
			{
				if (ReferenceEquals(t, p))
				{
					return true;
				}
			}
			return false;
		}

		// Path of child names separated by '/'; inactive children are found too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.kids.Find(k => k.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return new List<Transform>(kids).GetEnumerator(); }
	}
}
