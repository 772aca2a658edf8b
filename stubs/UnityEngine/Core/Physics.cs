// Stand-in for Unity's Physics, Rigidbody, ForceMode, Ray and RaycastHit (not Unity): plain integration, raycasts and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	/// <summary>
	/// This Ray has no origin or direction, unlike Unity's.
	/// </summary>
	public struct Ray { }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		[NonSerialized] Vector3 acc, dv, angAcc, dw;

		static void Add(ref Vector3 a, ref Vector3 d, Vector3 f, ForceMode mode, float mass)
		{
			if (mode == ForceMode.Force) a += f * (1 / mass);
			else if (mode == ForceMode.Acceleration) a += f;
			else if (mode == ForceMode.Impulse) d += f * (1 / mass);
			else d += f;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref acc, ref dv, force, mode, mass);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		/// <summary>
		/// Torque is scaled by one over mass, as a force is, unlike Unity, which scales it by the
		/// inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Add(ref angAcc, ref dw, torque, mode, mass);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity = (velocity + (acc + (useGravity ? Physics.gravity : Vector3.zero)) * dt + dv) * Mathf.Clamp01(1 - drag * dt);
				angularVelocity = (angularVelocity + angAcc * dt + dw) * Mathf.Clamp01(1 - angularDrag * dt);
				float w = angularVelocity.magnitude;
				if (w > 7) angularVelocity *= 7 / (w = 7);
				Transform t = transform;
				Vector3 com = t.TransformPoint(centerOfMass);
				if (w > 0)
				{
					Quaternion q = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
					float n = 1 / (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
					t.rotation = new Quaternion(q.x * n, q.y * n, q.z * n, q.w * n);
				}
				t.position += com - t.TransformPoint(centerOfMass) + velocity * dt;
			}
			acc = dv = angAcc = dw = Vector3.zero;
		}
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Raycast(origin, direction, out hitInfo, maxDistance, layerMask, null);

		// A wheel's ray (own: the wheel's body) passes its own body's colliders and triggers.
		internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Rigidbody own)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Engine.colliders)
			{
				if ((layerMask & 1 << c.go.layer) == 0 || !c.Live() || !c.GetShape(out Shape s)) continue;
				if ((object)own != null && (c.isTrigger || (object)c.attachedRigidbody == own)) continue;
				if (s.Hit(origin, d, out float t, out Vector3 n) && t <= best)
				{
					best = t;
					hit = true;
					Rigidbody rb = c.attachedRigidbody;
					hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c, transform = (object)rb != null ? rb.transform : c.transform };
				}
			}
			return hit;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.bodies.ToArray())
				if (!r.destroyed && r.go.activeInHierarchy && !Engine.IsAsset(r.go)) r.Step(dt);
			Triggers();
		}

		static void Triggers()
		{
			var live = new List<(Collider c, Shape s, Rigidbody rb)>();
			foreach (Collider c in Engine.colliders)
				if (c.Live() && c.GetShape(out Shape s)) live.Add((c, s, c.attachedRigidbody));
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					var a = live[i];
					var b = live[j];
					// Pairs where neither collider is a trigger are skipped, so no OnCollision
					// messages and no contact response occur, unlike Unity.
					if (!a.c.isTrigger && !b.c.isTrigger || (object)a.rb == null && (object)b.rb == null || (object)a.rb == b.rb) continue;
					if (a.s.Overlaps(b.s)) now.Add((a.c, b.c));
				}
			HashSet<(Collider, Collider)> old = pairs;
			pairs = now;
			// Only OnTriggerEnter and OnTriggerExit are sent here, never OnTriggerStay, which
			// Unity sends on each physics step while the pair overlaps.
			foreach (var p in now)
				if (!old.Contains(p)) Tell(p.Item1, p.Item2, "OnTriggerEnter");
			foreach (var p in old)
				if (!now.Contains(p) && p.Item1.Live() && p.Item2.Live()) Tell(p.Item1, p.Item2, "OnTriggerExit");
		}

		static void Tell(Collider a, Collider b, string message)
		{
			Send(a, b, message);
			Send(b, a, message);
		}

		static void Send(Collider c, Collider other, string message)
		{
			if (!c.Live()) return;
			Engine.SendToObject(c.go, message, other);
			Rigidbody rb = c.attachedRigidbody;
			if ((object)rb != null && (object)rb.go != c.go && !rb.destroyed) Engine.SendToObject(rb.go, message, other);
		}
	}
}
