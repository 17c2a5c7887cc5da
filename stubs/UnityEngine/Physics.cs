/*
 * Stand-in for the engine's physics queries: rays against box colliders that turn with their
 * transforms, and the overlap test that the frame loop uses for trigger messages. No forces.
 */
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		internal Vector3 axis(int i) { return transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward); }

		// distance along the ray to where it enters the box, or -1 where it misses or starts inside
		internal float enter(Ray ray, out Vector3 normal)
		{
			Quaternion inv = Quaternion.inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int hitAxis = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float h = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > h) return -1; continue; }
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; hitAxis = i; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin < 0 || tmin > tmax) return -1;
			normal = axis(hitAxis) * -Mathf.Sign(d[hitAxis]);
			return tmin;
		}

		// separating axis test of two turned boxes
		internal bool meets(BoxCollider other)
		{
			Vector3 between = other.transform.position - transform.position;
			var axes = new System.Collections.Generic.List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(axis(i)); axes.Add(other.axis(i));
				for (int j = 0; j < 3; j++) axes.Add(Vector3.cross(axis(i), other.axis(j)));
			}
			foreach (Vector3 l in axes)
			{
				if (l.magnitude < 1e-4f) continue;
				if (Math.Abs(Vector3.Dot(between, l)) > reach(l) + other.reach(l)) return false;
			}
			return true;
		}
		float reach(Vector3 l)
		{
			float r = 0;
			for (int i = 0; i < 3; i++) r += Math.Abs(Vector3.Dot(axis(i), l)) * size[i] / 2;
			return r;
		}
	}

	public static class Physics
	{
		// the nearest solid box that the ray enters within maxDistance
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || box.isTrigger) continue;
				Vector3 normal;
				float t = box.enter(ray, out normal);
				if (t < 0 || t > best) continue;
				best = t; hit = true;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, collider = box };
			}
			return hit;
		}
	}
}
