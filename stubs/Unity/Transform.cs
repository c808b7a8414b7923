// Stands in for Unity's engine API: Transform and RectTransform (hierarchy, local and world
// position / rotation / scale composed through the parents, Find by path, LookAt, siblings).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		internal virtual void CopyLocal(Transform src) { lp = src.lp; lr = src.lr; ls = src.ls; }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), Inv(lossyScale));
		}
		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			LinkParent(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = p == null ? wsc : Vector3.Scale(wsc, Inv(p.lossyScale));
			}
			if (gameObject.inScene && was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}
		internal void LinkParent(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here because the stub keeps no order of scene roots;
			// in Unity, SetSiblingIndex also reorders root objects within the scene.
			if (parentT == null) return;
			List<Transform> s = parentT.children;
			s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}

		/// <summary>A child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1E-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public class RectTransform : Transform
	{
		internal RectTransform() { sizeDelta = new Vector2(100, 100); }
		public Vector2 sizeDelta { get; set; }
		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			RectTransform r = src as RectTransform;
			if (r == null) return;
			sizeDelta = r.sizeDelta;
		}
	}
}
