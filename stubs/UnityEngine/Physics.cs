// Plain stand-in for the game engine (the UnityEngine 4.x API), so that the game's scripts
// build and run under a host loop; not the engine itself. Orthographic cameras, colliders,
// raycasts and plain rigid bodies; there is no simulation: contacts come from the host.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.camera != null && go.camera.enabled) return go.camera;
				return null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Projection here is always orthographic, with orthographicSize as half the view height,
		/// while Unity's Camera projects with perspective unless set orthographic.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) / (2 * orthographicSize * aspect) + 0.5f,
				Vector3.Dot(d, transform.up) / (2 * orthographicSize) + 0.5f, Vector3.Dot(d, transform.forward));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return transform.position + transform.right * ((s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect)
				+ transform.up * ((s.y / Screen.height - 0.5f) * 2 * orthographicSize) + transform.forward * s.z;
		}

		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Cross(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Cross(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScaleValue;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 half = Vector3.Scale(size, s) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(ray.origin, i) - Axis(c, i), d = Axis(ray.direction, i), h = Math.Abs(Axis(half, i));
				if (Math.Abs(d) < 1e-8f) { if (Math.Abs(o) > h) return false; continue; }
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Cross(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScaleValue;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 o = ray.origin - (transform.position + Vector3.Scale(center, s));
			float b = Vector3.Dot(o, ray.direction), q = Vector3.Dot(o, o) - r * r, disc = b * b - q;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return disc >= 0 && distance >= 0;
		}
	}

	/// <summary>
	/// This collider has no Cross override, so Physics.Raycast never hits it, unlike Unity's
	/// capsule.
	/// </summary>
	public class CapsuleCollider : Collider { }

	public class BoxCollider2D : Behaviour { public Vector2 size = new Vector2(1, 1); }

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.rigidbody; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
					if (c.enabled && c.Cross(ray, out float d) && d < best)
					{
						best = d;
						hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
			}
			return hit.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force) { if (!isKinematic) velocity = velocity + force * (Time.fixedDeltaTime / mass); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	/// <summary>A contact, as the host sends it with OnCollisionEnter/Stay/Exit.</summary>
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}
}
