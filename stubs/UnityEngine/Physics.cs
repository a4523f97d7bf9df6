// Stand-in for Unity's physics and cameras without dynamics: colliders are world boxes that send
// trigger and collision messages and answer ray casts; Rigidbody only holds its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody> (); } }
		internal virtual void Local (out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		/// <summary>The world box around the local box (center, size) under position, rotation and scale.</summary>
		internal void WorldBox (out Vector3 min, out Vector3 max)
		{
			Local (out Vector3 center, out Vector3 size);
			Vector3 c = transform.TransformPoint (center), half = Vector3.Scale (transform.lossyScale, size) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 x = r * new Vector3 (half.x, 0, 0), y = r * new Vector3 (0, half.y, 0), z = r * new Vector3 (0, 0, half.z);
			Vector3 e = new Vector3 (Mathf.Abs (x.x) + Mathf.Abs (y.x) + Mathf.Abs (z.x), Mathf.Abs (x.y) + Mathf.Abs (y.y) + Mathf.Abs (z.y), Mathf.Abs (x.z) + Mathf.Abs (y.z) + Mathf.Abs (z.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Local (out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// The sphere becomes a cube of side 2 * radius, and WorldBox then turns every collider
		/// into an axis-aligned box. As a result, corners and rotated shapes overlap and take ray
		/// hits where Unity's real shapes would not.
		/// </summary>
		internal override void Local (out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * radius * 2; }
	}

	/// <summary>The mesh is the unit cube: there are no meshes here.</summary>
	public class MeshCollider : Collider { }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, maxAngularVelocity = 7f;
		public Vector3 velocity, angularVelocity;
		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }
		/// <summary>
		/// In Unity, Acceleration is scaled by the step time and Impulse by 1 / mass. Here velocity
		/// changes at once, Force uses fixedDeltaTime / mass, and every other mode adds the raw
		/// value, so Acceleration and Impulse differ from Unity.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass : force; }
		public void AddTorque (Vector3 torque) { AddTorque (torque, ForceMode.Force); }
		/// <summary>
		/// Torque is divided by mass here, whereas Unity scales it by the body's inertia tensor.
		/// </summary>
		public void AddTorque (Vector3 torque, ForceMode mode) { angularVelocity += mode == ForceMode.Force ? torque * Time.fixedDeltaTime / mass : torque; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		internal static void Reset () { touching.Clear (); }

		static List<Collider> Colliders ()
		{
			List<Collider> list = new List<Collider> ();
			foreach (GameObject go in Engine.Scene ())
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled && !col.destroyed) list.Add (col);
			return list;
		}

		static bool Overlap (Collider a, Collider b)
		{
			a.WorldBox (out Vector3 amin, out Vector3 amax);
			b.WorldBox (out Vector3 bmin, out Vector3 bmax);
			const float e = 1e-4f;
			return amin.x < bmax.x - e && bmin.x < amax.x - e && amin.y < bmax.y - e && bmin.y < amax.y - e && amin.z < bmax.z - e && bmin.z < amax.z - e;
		}

		/// <summary>One fixed step: Enter/Stay/Exit for every pair that overlaps, one of them with a Rigidbody.</summary>
		internal static void Step ()
		{
			List<Collider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider a in all)
			{
				Rigidbody ra = a.attachedRigidbody;
				if (ra == null) continue;
				foreach (Collider b in all)
				{
					Rigidbody rb = b.attachedRigidbody;
					if (a == b || rb == ra || (rb != null && b.id < a.id)) continue;
					if (Overlap (a, b)) now.Add ((a, b));
				}
			}
			touching.RemoveWhere (p => !p.Item1 || !p.Item2);
			foreach (var p in touching.Where (p => !now.Contains (p)).ToList ())
				if (p.Item1.isTrigger || p.Item2.isTrigger) Both (p, "OnTriggerExit");
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			// Solid contacts only ever get OnCollisionEnter. Unity also sends OnCollisionStay and
			// OnCollisionExit, which never arrive here, since the exit pass above only fires for
			// trigger pairs.
			foreach (var p in now)
			{
				bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
				if (!before.Contains (p)) Both (p, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
				else if (trigger) Both (p, "OnTriggerStay");
			}
		}

		static void Both ((Collider a, Collider b) p, string message)
		{
			bool collision = message == "OnCollisionEnter";
			Tell (p.a, message, collision ? new Collision { collider = p.b } : (object)p.b);
			Tell (p.b, message, collision ? new Collision { collider = p.a } : (object)p.a);
		}

		static void Tell (Collider c, string message, object other)
		{
			if (!c) return;
			Engine.SendTo (c.gameObject, message, other, false);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) Engine.SendTo (body.gameObject, message, other, false);
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = Mathf.Infinity };
			foreach (Collider c in Colliders ())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.WorldBox (out Vector3 min, out Vector3 max);
				float near = 0f, far = maxDistance;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, high = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Mathf.Abs (d) < 1e-8f) { missed = o < lo || o > high; continue; }
					float t1 = (lo - o) / d, t2 = (high - o) / d;
					near = Mathf.Max (near, Mathf.Min (t1, t2));
					far = Mathf.Min (far, Mathf.Max (t1, t2));
					missed = near > far;
				}
				if (!missed && near > 0f && near < hit.distance)
					hit = new RaycastHit { distance = near, point = ray.GetPoint (near), collider = c };
			}
			return hit.collider != null;
		}

		public static bool Linecast (Vector3 start, Vector3 end, int layerMask)
		{
			return Raycast (new Ray (start, end - start), out RaycastHit hit, Vector3.Distance (start, end), layerMask);
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity's Camera starts out perspective, with orthographic false; this stub starts
		/// orthographic.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Scene ())
					if (go.tag == "MainCamera" && go.GetComponent<Camera> () is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		/// <summary>The world point at screen point (x, y) and p.z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float half = orthographic ? orthographicSize : p.z * (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (p.x / Screen.width * 2 - 1) * half * Screen.width / Screen.height, y = (p.y / Screen.height * 2 - 1) * half;
			return transform.position + transform.right * x + transform.up * y + transform.forward * p.z;
		}

		public Ray ScreenPointToRay (Vector3 p)
		{
			if (orthographic) return new Ray (ScreenToWorldPoint (new Vector3 (p.x, p.y, 0)), transform.forward);
			return new Ray (transform.position, ScreenToWorldPoint (new Vector3 (p.x, p.y, 1)) - transform.position);
		}
	}
}
