// Stand-in for Unity's colliders, PhysicMaterial, Collision and ContactPoint (not Unity): spheres and boxes for raycasts and triggers; a wheel casts a ray down.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform;
		public Vector3 relativeVelocity;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		PhysicMaterial mat;

		public PhysicMaterial material { get => mat ?? (mat = new PhysicMaterial()); set => mat = value; }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.par)
				{
					Rigidbody r = t.go.GetComponent<Rigidbody>();
					if ((object)r != null) return r;
				}
				return null;
			}
		}

		internal bool Live() => enabled && !destroyed && go.activeInHierarchy && !Engine.IsAsset(go);
		internal virtual bool GetShape(out Shape s) { s = null; return false; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool GetShape(out Shape s)
		{
			Vector3 l = transform.lossyScale;
			s = new Shape { c = transform.TransformPoint(center), q = transform.rotation, sphere = true,
				r = radius * Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z))) };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool GetShape(out Shape s)
		{
			Vector3 l = transform.lossyScale;
			Vector3 h = new Vector3(Math.Abs(size.x * l.x), Math.Abs(size.y * l.y), Math.Abs(size.z * l.z)) * 0.5f;
			s = new Shape { c = transform.TransformPoint(center), q = transform.rotation, h = h, r = h.magnitude };
			return true;
		}
	}

	/// <summary>
	/// With the base GetShape, this stub gives a mesh collider no shape at all, unlike Unity, where
	/// a MeshCollider collides by its mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public class WheelCollider : Collider
	{
		public float brakeTorque, motorTorque, radius = 0.5f, suspensionDistance = 0.3f;
		public bool isGrounded => Ground(out _);

		// A wheel's ray: from its position down its -up, suspension and radius long, past its own body's colliders.
		bool Ground(out RaycastHit hit)
		{
			hit = default(RaycastHit);
			return Live() && Physics.Raycast(transform.position, -transform.up, out hit, suspensionDistance + radius, -1, attachedRigidbody);
		}

		// Hangs at full extension when free; rests radius above the ground when grounded.
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			Vector3 up = transform.up;
			pos = Ground(out RaycastHit hit) ? hit.point + up * radius : transform.position - up * suspensionDistance;
			// The rotation is the transform's own here, without the wheel's spin and steering that
			// Unity's pose includes.
			quat = transform.rotation;
		}
	}

	// A collider's world shape: a sphere (c, r) or an oriented box (c, q, half extents h; r bounds it).
	class Shape
	{
		internal Vector3 c, h;
		internal Quaternion q;
		internal float r;
		internal bool sphere;

		Vector3 Local(Vector3 p) => Quaternion.Inverse(q) * (p - c);

		internal bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0;
			n = Vector3.zero;
			if (sphere)
			{
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
				if (cc <= 0 || disc < 0 || (t = -b - (float)Math.Sqrt(disc)) < 0) return false;
				n = (o + d * t - c).normalized;
				return true;
			}
			Vector3 lo = Local(o), ld = Quaternion.Inverse(q) * d;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-9f)
				{
					if (Math.Abs(lo[i]) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			Vector3 ln = Vector3.zero;
			ln[axis] = ld[axis] > 0 ? -1 : 1;
			t = tmin;
			n = q * ln;
			return true;
		}

		internal bool Overlaps(Shape o)
		{
			if ((c - o.c).sqrMagnitude > (r + o.r) * (r + o.r)) return false;
			if (sphere && o.sphere) return true;
			if (sphere || o.sphere)
			{
				Shape box = sphere ? o : this, s = sphere ? this : o;
				Vector3 p = box.Local(s.c), k = p;
				for (int i = 0; i < 3; i++) k[i] = Math.Max(-box.h[i], Math.Min(box.h[i], p[i]));
				return (p - k).sqrMagnitude <= s.r * s.r;
			}
			Vector3[] a = Axes(q), b = Axes(o.q);
			var ls = new List<Vector3>(a);
			ls.AddRange(b);
			foreach (Vector3 x in a)
				foreach (Vector3 y in b) ls.Add(Vector3.Cross(x, y));
			Vector3 t = o.c - c;
			foreach (Vector3 l in ls)
				if (l.sqrMagnitude > 1e-8f && Math.Abs(Vector3.Dot(t, l)) > Proj(a, h, l) + Proj(b, o.h, l)) return false;
			return true;
		}

		static Vector3[] Axes(Quaternion q) => new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };

		static float Proj(Vector3[] ax, Vector3 h, Vector3 l) =>
			Math.Abs(Vector3.Dot(ax[0], l)) * h.x + Math.Abs(Vector3.Dot(ax[1], l)) * h.y + Math.Abs(Vector3.Dot(ax[2], l)) * h.z;
	}
}
