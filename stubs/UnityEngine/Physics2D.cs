// Stand-in for the Unity engine's 2D physics: bodies, colliders and their contact messages, with a plain
// integrator (gravity, forces, drag) and simple shapes (circles, and boxes by their bounds). Not Box2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode2D { Force, Impulse }

	public class PhysicsMaterial2D : Object {
		/// <summary>
		/// Carries only bounciness here; Unity's material also has friction, and contacts in this
		/// stub apply none.
		/// </summary>
		public float bounciness;
	}

	public class Rigidbody2D : Component {
		Vector2 v;
		float w;
		internal Vector2 force;
		internal float torque;
		internal bool sleeping;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool fixedAngle;

		public Vector2 velocity { get { return v; } set { v = value; sleeping = false; } }
		public float angularVelocity { get { return w; } set { w = value; sleeping = false; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode) {
			if (isKinematic) return;
			sleeping = false;
			if (mode == ForceMode2D.Impulse) v += f / mass; else force += f;
		}
		public void AddTorque(float t) { if (!isKinematic) { sleeping = false; torque += t; } }
		public void Sleep() { sleeping = true; v = Vector2.zero; w = 0; }
		public void WakeUp() { sleeping = false; }

		internal void Integrate(float dt) {
			Vector2 f = force; float t = torque;
			force = Vector2.zero; torque = 0;
			if (isKinematic || sleeping) return;
			v += (Physics2D.gravity * gravityScale + f / mass) * dt;
			v *= 1f / (1f + drag * dt);
			if (!fixedAngle) {
				// Angular acceleration divides torque by mass here, where Unity divides by the
				// body's rotational inertia.
				w += t / mass * Mathf.Rad2Deg * dt;
				w *= 1f / (1f + angularDrag * dt);
				transform.Rotate(0, 0, w * dt);
			}
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
		}
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center { get { return transform.TransformPoint(offset); } }
		internal virtual bool IsCircle { get { return false; } }
		internal virtual float WorldRadius { get { return 0; } }
		// the box a non-circle shape takes: its world bounds
		internal abstract void Bounds(out Vector2 min, out Vector2 max);
		protected void BoundsOf(IEnumerable<Vector2> localPoints, out Vector2 min, out Vector2 max) {
			List<Vector2> w = localPoints.Select(p => (Vector2)transform.TransformPoint(p)).ToList();
			min = new Vector2(w.Min(p => p.x), w.Min(p => p.y));
			max = new Vector2(w.Max(p => p.x), w.Max(p => p.y));
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal override bool IsCircle { get { return true; } }
		internal override float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override void Bounds(out Vector2 min, out Vector2 max) {
			Vector2 c = Center, r = new Vector2(WorldRadius, WorldRadius);
			min = c - r; max = c + r;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override void Bounds(out Vector2 min, out Vector2 max) {
			Vector2 h = size / 2;
			// A rotated box collides as its axis-aligned world bounds here, not by its turned
			// outline as in Unity.
			BoundsOf(new[] { offset - h, offset + h, offset + new Vector2(h.x, -h.y), offset + new Vector2(-h.x, h.y) }, out min, out max);
		}
	}

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];
		internal override void Bounds(out Vector2 min, out Vector2 max) {
			// A polygon collides as the box around its points here, not by its outline as in
			// Unity; with no points it takes a one-unit square.
			IEnumerable<Vector2> p = points != null && points.Length > 0 ? points.Select(x => x + offset)
				: new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
			BoundsOf(p, out min, out max);
		}
	}

	public struct ContactPoint2D {
		public Vector2 point;
		public Vector2 normal;
		public Collider2D collider;
		public Collider2D otherCollider;
	}

	public class Collision2D {
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
		// the incoming object: that of its body, when it has one
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class HingeJoint2D : Behaviour {
		public Vector2 connectedAnchor;
	}

	// 3D types the scripts name
	public class Collider : Component { public bool isTrigger; }
	public class CharacterController : Collider {
		public bool isGrounded;
		/// <summary>
		/// Moves by the full motion with no collision and never updates isGrounded, unlike Unity,
		/// which stops at colliders and sets it.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float Slop = 0.01f;
		static readonly Dictionary<Tuple<Collider2D, Collider2D>, bool> touching = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();

		internal static void Reset() { touching.Clear(); gravity = new Vector2(0, -9.81f); }

		static List<Collider2D> Live() {
			return Host.ActiveObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			return Live().Where(c => {
				Vector2 n, p; float depth;
				return Overlap(point, radius, c, out n, out depth, out p) && depth >= 0;
			}).ToArray();
		}

		// overlap of a circle with a collider: normal points from the collider to the circle
		static bool Overlap(Vector2 c, float r, Collider2D other, out Vector2 normal, out float depth, out Vector2 point) {
			if (other.IsCircle) {
				Vector2 oc = other.Center, d = c - oc;
				float dist = d.magnitude;
				normal = dist > 1e-5f ? d / dist : Vector2.up;
				depth = r + other.WorldRadius - dist;
				point = oc + normal * other.WorldRadius;
				return depth > -Slop;
			}
			Vector2 min, max;
			other.Bounds(out min, out max);
			Vector2 q = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
			if (q == c) {
				// the centre is inside the box: out through the nearest side
				float[] gaps = { c.x - min.x, max.x - c.x, c.y - min.y, max.y - c.y };
				int i = Array.IndexOf(gaps, gaps.Min());
				Vector2[] dirs = { -Vector2.right, Vector2.right, -Vector2.up, Vector2.up };
				normal = dirs[i]; depth = r + gaps[i];
				point = c + normal * gaps[i];
				return true;
			}
			Vector2 e = c - q;
			float dq = e.magnitude;
			normal = e / dq; depth = r - dq; point = q;
			return depth > -Slop;
		}

		// normal points from b to a
		static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth, out Vector2 point) {
			if (a.IsCircle) return Overlap(a.Center, a.WorldRadius, b, out normal, out depth, out point);
			if (b.IsCircle) {
				bool hit = Overlap(b.Center, b.WorldRadius, a, out normal, out depth, out point);
				normal = -normal;
				return hit;
			}
			Vector2 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax); b.Bounds(out bmin, out bmax);
			float ox = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
			float oy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
			Vector2 d = (amin + amax) / 2 - (bmin + bmax) / 2;
			if (ox < oy) { normal = new Vector2(d.x >= 0 ? 1 : -1, 0); depth = ox; }
			else { normal = new Vector2(0, d.y >= 0 ? 1 : -1); depth = oy; }
			float cx = (Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) / 2, cy = (Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) / 2;
			point = normal.x != 0 ? new Vector2(normal.x > 0 ? bmax.x : bmin.x, cy) : new Vector2(cx, normal.y > 0 ? bmax.y : bmin.y);
			return ox > -Slop && oy > -Slop;
		}

		/// <summary>One fixed step: bodies move, then contacts are found, resolved and reported.</summary>
		internal static void Step(float dt) {
			foreach (GameObject g in Host.ActiveObjects())
				foreach (Rigidbody2D rb in g.components.OfType<Rigidbody2D>().ToList()) rb.Integrate(dt);

			List<Collider2D> all = Live();
			var now = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();
			var messages = new List<Action>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					Vector2 n, p; float depth;
					if (!Overlap(a, b, out n, out depth, out p)) continue;
					var key = Tuple.Create(a, b);
					now[key] = trigger;
					string phase = touching.ContainsKey(key) ? "Stay" : "Enter";
					if (trigger) {
						messages.Add(() => { Send(a, "OnTrigger" + phase + "2D", b); Send(b, "OnTrigger" + phase + "2D", a); });
						continue;
					}
					Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
					if (depth > 0) {
						float share = dynA && dynB ? 0.5f : 1f;
						if (dynA) Resolve(ra, a, n, depth * share);
						if (dynB) Resolve(rb, b, -n, depth * share);
					}
					Collision2D ca = new Collision2D { collider = b, rigidbody = rb, relativeVelocity = vb - va, contacts = new[] { new ContactPoint2D { point = p, normal = n, collider = b, otherCollider = a } } };
					Collision2D cb = new Collision2D { collider = a, rigidbody = ra, relativeVelocity = va - vb, contacts = new[] { new ContactPoint2D { point = p, normal = -n, collider = a, otherCollider = b } } };
					messages.Add(() => { Send(a, "OnCollision" + phase + "2D", ca); Send(b, "OnCollision" + phase + "2D", cb); });
				}
			foreach (var gone in touching.Where(t => !now.ContainsKey(t.Key)).ToList()) {
				Collider2D a = gone.Key.Item1, b = gone.Key.Item2;
				if (!all.Contains(a) || !all.Contains(b)) continue;
				if (gone.Value) messages.Add(() => { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); });
				else messages.Add(() => {
					Send(a, "OnCollisionExit2D", new Collision2D { collider = b, rigidbody = b.attachedRigidbody, contacts = new ContactPoint2D[0] });
					Send(b, "OnCollisionExit2D", new Collision2D { collider = a, rigidbody = a.attachedRigidbody, contacts = new ContactPoint2D[0] });
				});
			}
			touching.Clear();
			foreach (var t in now) touching[t.Key] = t.Value;
			foreach (Action m in messages) m();
		}

		static void Resolve(Rigidbody2D body, Collider2D own, Vector2 normal, float depth) {
			Vector3 p = body.transform.position;
			body.transform.position = new Vector3(p.x + normal.x * depth, p.y + normal.y * depth, p.z);
			Vector2 v = body.velocity;
			float vn = Vector2.Dot(v, normal);
			if (vn >= 0) return;
			float e = own.sharedMaterial != null ? own.sharedMaterial.bounciness : 0f;
			body.velocity = v - normal * ((1 + e) * vn);
		}

		// as in the engine, a compound collider's trigger and collision messages also reach its Rigidbody2D's object
		static void Send(Collider2D c, string message, object arg) {
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			Host.Deliver(c.gameObject, message, arg);
			Rigidbody2D body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) Host.Deliver(body.gameObject, message, arg);
		}
	}
}
