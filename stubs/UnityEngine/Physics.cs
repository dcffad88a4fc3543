// Stand-in for the Unity engine (not Unity's code): physics with no simulation. Boxes are
// axis-aligned in world space; Raycast finds the nearest box, and the frame sends
// OnCollisionEnter where boxes begin to overlap. Rigidbody and WheelCollider hold their values;
// what a simulation would produce (wheel rpm, ground hit, slip) is set by whoever drives them.
using System;
using System.Linq;

namespace UnityEngine {

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public void Sleep () { }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal struct Box {
			public Vector3 min, max;
			public bool Overlaps (Box o) {
				return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
			}
		}

		internal Box Bounds () {
			Vector3 c = transform.TransformPoint(center);
			return new Box { min = c - size * 0.5f, max = c + size * 0.5f };
		}
	}

	public struct WheelHit {
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public float motorTorque, brakeTorque, steerAngle;
		public float rpm;
		public WheelHit groundHit;

		public bool GetGroundHit (out WheelHit hit) {
			hit = groundHit;
			return true;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public Rigidbody rigidbody;
	}

	public struct ContactPoint {
		public Collider otherCollider;
	}

	public class Collision {
		public readonly ContactPoint[] contacts;
		internal Collision (params ContactPoint[] contacts) { this.contacts = contacts; }
	}

	public static class Physics {
		// The nearest box the ray enters within maxDistance; a box holding the origin is passed over.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (BoxCollider box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider>().ToList()) {
				BoxCollider.Box b = box.Bounds();
				float near = float.MinValue, far = float.MaxValue;
				float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(v[i]) < 1e-9f) {
						if (o[i] < lo[i] || o[i] > hi[i])
							near = float.MaxValue;
						continue;
					}
					float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near > 0 && near <= maxDistance && near < best) {
					best = near;
					hitInfo = new RaycastHit { point = origin + d * near, collider = box, rigidbody = box.GetComponentInParent<Rigidbody>() };
				}
			}
			return best != float.MaxValue;
		}
	}
}
