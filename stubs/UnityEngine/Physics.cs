// Stand-in for the game engine's (Unity's) cameras, colliders and physics queries. No physics
// is simulated: a Rigidbody holds the velocities it is given, and Raycast and CheckSphere test
// the box and sphere colliders on the asked layers by plain geometry (boxes axis-aligned).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		public float fieldOfView = 60f;

		/// <summary>Orthographic, one unit a pixel, centred on the camera, along its facing.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Quaternion r = transform.rotation;
			Vector3 offset = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, 0f);
			return new Ray(transform.position + r * offset, r * Vector3.forward);
		}

		/// <summary>The inverse of ScreenPointToRay; z is the distance along the facing.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x + Screen.width * 0.5f, local.y + Screen.height * 0.5f, local.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>Distance along the ray to the first contact, or -1.</summary>
		internal virtual float Intersect(Ray ray) { return -1f; }
		internal virtual float Gap(Vector3 point) { return float.MaxValue; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override float Intersect(Ray ray)
		{
			// A box with no volume (a hidden sprite's) is never hit.
			if (size.x <= 0f || size.y <= 0f || size.z <= 0f) return -1f;
			Vector3 c = transform.position + center;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i]) > h[i]) return -1f;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return -1f;
			}
			return near;
		}

		internal override float Gap(Vector3 point)
		{
			Vector3 c = transform.position + center;
			float dx = Math.Max(Math.Abs(point.x - c.x) - size.x * 0.5f, 0f);
			float dy = Math.Max(Math.Abs(point.y - c.y) - size.y * 0.5f, 0f);
			float dz = Math.Max(Math.Abs(point.z - c.z) - size.z * 0.5f, 0f);
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override float Intersect(Ray ray)
		{
			Vector3 o = ray.origin - (transform.position + center);
			float b = Vector3.Dot(o, ray.direction);
			float c = o.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			if (disc < 0f) return -1f;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0f ? t : (c <= 0f ? 0f : -1f);
		}

		internal override float Gap(Vector3 point)
		{
			return Math.Max(Vector3.Distance(point, transform.position + center) - radius, 0f);
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>A force on a body of unit mass over this frame's time step.</summary>
		public void AddForce(Vector3 force)
		{
			velocity += force * Time.deltaTime;
		}

		public void MovePosition(Vector3 target)
		{
			transform.position = target;
		}
	}

	public static class LayerMask
	{
		static Dictionary<string, int> sLayers = new Dictionary<string, int>();

		/// <summary>Each name gets its own layer number, from the first user layer (8) on.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!sLayers.TryGetValue(layerName, out layer))
			{
				layer = 8 + sLayers.Count;
				sLayers[layerName] = layer;
			}
			return layer;
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Engine.sObjects.ToArray())
			{
				if (!go || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c is Collider && c) yield return (Collider)c;
				}
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Colliders(layerMask))
			{
				float t = c.Intersect(ray);
				if (t < 0f || t > distance || (hit && t >= hitInfo.distance)) continue;
				hit = true;
				hitInfo.distance = t;
				hitInfo.point = ray.GetPoint(t);
				hitInfo.collider = c;
			}
			return hit;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.Gap(position) < radius) return true;
			}
			return false;
		}
	}
}
