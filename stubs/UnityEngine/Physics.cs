// A plain stand-in for the Unity engine: box colliders in world axes, rigid bodies, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode {
		Force,
		Impulse,
		VelocityChange
	}

	public class Collider : Component {
		public bool isTrigger;
		internal virtual Vector3 extents { get { return Vector3.zero; } }
		internal Vector3 min { get { return transform.position - extents; } }
		internal Vector3 max { get { return transform.position + extents; } }
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// Box colliders here stay aligned to world axes and ignore rotation and scale, whereas
		/// Unity's BoxCollider turns and scales with its transform and has a center offset.
		/// </summary>
		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2;
		internal override Vector3 extents { get { return new Vector3(radius, height / 2, radius); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;
		internal Vector3 change;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			change = change + force * (mode == ForceMode.VelocityChange ? 1 : mode == ForceMode.Impulse ? 1 / mass : Time.deltaTime / mass);
		}
	}

	public class Collision {
	}

	public struct RaycastHit {
		public float distance;
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().ToList();
		}

		internal static void Step() {
			List<Collider> colliders = Colliders();
			foreach (Rigidbody body in GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b).ToList()) {
				body.velocity = body.velocity + body.change + new Vector3(0, body.useGravity ? -9.81f * Time.deltaTime : 0, 0);
				body.change = Vector3.zero;
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
				Collider own = body.GetComponent<Collider>();
				if (!own) continue;
				foreach (Collider other in colliders.Where(c => c.gameObject != body.gameObject)) {
					Vector3 overlap = Vector3.zero;
					int axis = 0;
					for (int i = 0; i < 3; i++) {
						overlap[i] = Math.Min(own.max[i], other.max[i]) - Math.Max(own.min[i], other.min[i]);
						if (overlap[i] < overlap[axis]) axis = i;
					}
					bool touching = overlap[axis] >= 0;
					if (other.isTrigger) {
						// Leaving a trigger only forgets the pair and sends no OnTriggerExit,
						// unlike Unity.
						if (!touching) inside.Remove((other, own));
						else if (inside.Add((other, own))) other.gameObject.Send("OnTriggerEnter", own);
					} else if (touching) {
						float push = own.min[axis] + own.max[axis] < other.min[axis] + other.max[axis] ? -overlap[axis] : overlap[axis];
						Vector3 position = body.transform.position, velocity = body.velocity;
						position[axis] += push;
						if (velocity[axis] * push < 0) velocity[axis] = 0;
						body.transform.position = position;
						body.velocity = velocity;
						body.gameObject.Send("OnCollisionStay", new Collision());
						other.gameObject.Send("OnCollisionStay", new Collision());
					}
				}
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			hit = new RaycastHit { distance = maxDistance };
			Vector3 d = direction * (1 / MathF.Sqrt(Vector3.SqrMagnitude(direction)));
			foreach (Collider c in Colliders()) {
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (d[i] == 0) {
						if (origin[i] < c.min[i] || origin[i] > c.max[i]) near = float.PositiveInfinity;
						continue;
					}
					float a = (c.min[i] - origin[i]) / d[i], b = (c.max[i] - origin[i]) / d[i];
					if (Math.Min(a, b) > near) {
						near = Math.Min(a, b);
						axis = i;
					}
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > 1e-4f && near <= far && near < hit.distance) {
					Vector3 normal = Vector3.zero;
					normal[axis] = d[axis] > 0 ? -1 : 1;
					hit = new RaycastHit { distance = near, point = origin + d * near, normal = normal, collider = c };
				}
			}
			return hit.collider;
		}
	}
}
