// Stand-in for Unity's Transform and RectTransform (not Unity): hierarchy and local/world pose.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Transform par;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => (object)par == null ? lp : par.TransformPoint(lp);
			set => lp = (object)par == null ? value : par.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => (object)par == null ? lr : par.rotation * lr;
			set => lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		internal Vector3 lossyScale => (object)par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => par; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform x = p; (object)x != null; x = x.par)
				if ((object)x == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			par?.children.Remove(this);
			par = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			ls = (object)p == null ? ws : Div(ws, p.lossyScale);
		}

		internal void Adopt(Transform o)
		{
			lp = o.lp; lr = o.lr; ls = o.ls;
			par = o.par;
			if ((object)par != null) par.children[par.children.IndexOf(o)] = this;
			children = o.children;
			foreach (Transform c in children) c.par = this;
		}

		static Vector3 Div(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		internal Vector3 TransformPoint(Vector3 p)
		{
			p = lp + lr * Vector3.Scale(ls, p);
			return (object)par == null ? p : par.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)par != null) p = par.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// These fields are independent here, unlike Unity, where setting offsets, anchors or
		/// anchoredPosition updates the others and the local position. GetWorldCorners reads only
		/// pivot and sizeDelta.
		/// </summary>
		public Vector2 anchoredPosition, offsetMin, offsetMax;
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y, x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
			fourCornersArray[0] = TransformPoint(new Vector3(x0, y0, 0));
			fourCornersArray[1] = TransformPoint(new Vector3(x0, y1, 0));
			fourCornersArray[2] = TransformPoint(new Vector3(x1, y1, 0));
			fourCornersArray[3] = TransformPoint(new Vector3(x1, y0, 0));
		}
	}
}
