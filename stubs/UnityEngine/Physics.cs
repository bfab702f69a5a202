// Stand-in for Unity's engine API (UnityEngine): colliders, rigidbodies, trigger/collision messages and raycasts.
// Shapes are world AABBs (boxes) and spheres; there is no collision response, only the messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		// One fixed step: integrates velocities, then sends OnTriggerEnter/Exit (either collider a trigger, at least
		// one rigidbody) or OnCollisionEnter/Exit (neither a trigger, at least one non-kinematic rigidbody) for pairs
		// of active colliders that began or stopped overlapping.
		internal static void Step(float dt)
		{
			List<Collider> cols = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled)
						cols.Add(col);
					else if (c is Rigidbody rb)
						bodies.Add(rb);
			}
			foreach (Rigidbody rb in bodies)
				if (!rb.isKinematic)
				{
					if (rb.useGravity)
						rb.velocity += gravity * dt;
					rb.transform.position += rb.velocity * dt;
				}
			Rigidbody[] rbs = cols.ConvertAll(c => c.attachedRigidbody).ToArray();
			Bounds[] bounds = cols.ConvertAll(c => c.bounds).ToArray();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<Collider[]> entered = new List<Collider[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ReferenceEquals(rbs[i], rbs[j]) || !(trigger ? rbs[i] != null || rbs[j] != null : Dynamic(rbs[i]) || Dynamic(rbs[j]))
						|| !Overlap(a, bounds[i], b, bounds[j]))
						continue;
					long key = Key(a, b);
					now[key] = new Collider[] { a, b };
					if (!contacts.ContainsKey(key))
						entered.Add(now[key]);
				}
			List<Collider[]> exited = new List<Collider[]>();
			foreach (KeyValuePair<long, Collider[]> p in contacts)
				if (!now.ContainsKey(p.Key) && cols.Contains(p.Value[0]) && cols.Contains(p.Value[1]))
					exited.Add(p.Value);
			contacts = now;
			foreach (Collider[] p in exited)
				Notify(p[0], p[1], "Exit");
			foreach (Collider[] p in entered)
				Notify(p[0], p[1], "Enter");
		}

		// A collider turned off leaves its contacts, so turned on again it enters anew.
		internal static void ForgetInactive()
		{
			foreach (long key in new List<long>(contacts.Keys))
				if (!contacts[key][0].gameObject.activeInHierarchy || !contacts[key][1].gameObject.activeInHierarchy)
					contacts.Remove(key);
		}

		static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
		static long Key(Collider a, Collider b) { return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id); }

		static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return (ba.center - bb.center).magnitude <= sa.worldRadius + sb.worldRadius;
			if (sa != null || sb != null)
			{
				Bounds box = sa != null ? bb : ba;
				Vector3 c = sa != null ? ba.center : bb.center;
				Vector3 closest = Vector3.Max(box.min, Vector3.Min(box.max, c));
				return (closest - c).magnitude <= (sa ?? sb).worldRadius;
			}
			return ba.Intersects(bb);
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			for (int side = 0; side < 2; side++)
			{
				Collider self = side == 0 ? a : b, other = side == 0 ? b : a;
				object arg = other;
				if (!trigger)
				{
					Rigidbody ro = other.attachedRigidbody, rs = self.attachedRigidbody;
					arg = new Collision { collider = other, rigidbody = ro, relativeVelocity = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero) };
				}
				string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
				if (self.destroyed || other.destroyed)
					continue;
				self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody rb = self.attachedRigidbody;
				if (rb != null && rb.gameObject != self.gameObject)
					rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Hits, nearest first, on enabled colliders of active objects in layerMask; a ray starting inside a shape
		// does not hit it.
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					float d;
					Vector3 n;
					if (c is Collider col && col.enabled && Hit(col, ray, out d, out n) && d <= distance)
						hits.Add(new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = n });
				}
			}
			// The sort gives nearest-first order; Unity's RaycastAll makes no promise about the
			// order of its hits.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		static bool Hit(Collider col, Ray ray, out float dist, out Vector3 normal)
		{
			Bounds b = col.bounds;
			Vector3 o = ray.origin, d = ray.direction;
			dist = 0;
			normal = Vector3.zero;
			if (col is SphereCollider s)
			{
				Vector3 oc = o - b.center;
				float r = s.worldRadius, bq = Vector3.Dot(oc, d), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
				if (cq <= 0 || disc < 0 || bq > 0)
					return false;
				dist = -bq - (float)Math.Sqrt(disc);
				normal = (ray.GetPoint(dist) - b.center).normalized;
				return true;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < b.min[i] || o[i] > b.max[i])
						return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float tt = t1;
					t1 = t2;
					t2 = tt;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
					return false;
			}
			if (tmin < 0)
				return false;
			dist = tmin;
			normal[axis] = d[axis] > 0 ? -1 : 1;
			return true;
		}
	}
}
