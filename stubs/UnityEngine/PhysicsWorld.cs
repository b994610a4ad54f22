// Stand-in only (no Unity counterpart): the frame's physics step, called once a frame by EngineHost.Step before Update.
// It walks the NavMeshAgents, moves the non-kinematic Rigidbodies (gravity, stopping at solid colliders), then sends
// OnTriggerEnter/Stay/Exit (either collider a trigger) and OnCollisionEnter/Stay/Exit (both solid, one with a Rigidbody)
// to the scripts of both objects, for pairs whose world bounds meet and of which at least one moves on its own
// (Rigidbody, CharacterController or NavMeshAgent). A message method that returns IEnumerator runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class PhysicsWorld {
		const float Contact = 0.02f; // resting contact still counts as touching

		struct Pair : IEquatable<Pair> {
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}
		static Dictionary<Pair, bool> s_Touching = new Dictionary<Pair, bool>(); // value: a trigger pair

		internal static void Reset() { s_Touching.Clear(); Physics.Reset(); }

		// The enabled colliders of active objects in the scene.
		internal static List<Collider> Colliders() {
			var l = new List<Collider>();
			foreach (var g in GameObject.s_All) {
				if (!g.InScene || !g.activeInHierarchy) continue;
				foreach (var c in g.m_Components) { var col = c as Collider; if ((object)col != null && col.Live) l.Add(col); }
			}
			return l;
		}

		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (var g in GameObject.s_All.ToArray()) {
				if (!g.InScene || !g.activeInHierarchy) continue;
				foreach (var c in g.m_Components.ToArray()) {
					var agent = c as NavMeshAgent;
					if ((object)agent != null && agent.enabled && !agent.m_Destroyed) agent.Tick(dt);
					var rb = c as Rigidbody;
					if ((object)rb != null && !rb.isKinematic && !rb.m_Destroyed) MoveBody(rb, dt);
				}
			}

			var cols = Colliders();
			var bounds = new Bounds[cols.Count];
			var moves = new bool[cols.Count];
			for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].bounds; moves[i] = Moves(cols[i]); }
			var now = new Dictionary<Pair, bool>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if ((!moves[i] && !moves[j]) || Ignores(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (object)a.attachedRigidbody == null && (object)b.attachedRigidbody == null) continue;
					if (Overlap(bounds[i], bounds[j], trigger ? 0f : Contact)) now[new Pair(a, b)] = trigger;
				}

			var before = s_Touching;
			s_Touching = now;
			foreach (var p in now) Report(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (var p in before)
				if (!now.ContainsKey(p.Key) && p.Key.a.Live && p.Key.b.Live) Report(p.Key, p.Value, "Exit");
		}

		static void Report(Pair p, bool trigger, string stage) {
			if (trigger) { Send(p.a, "OnTrigger" + stage, p.b); Send(p.b, "OnTrigger" + stage, p.a); }
			else { Send(p.a, "OnCollision" + stage, MakeCollision(p.a, p.b)); Send(p.b, "OnCollision" + stage, MakeCollision(p.b, p.a)); }
		}

		static Collision MakeCollision(Collider self, Collider other) {
			var rs = self.attachedRigidbody; var ro = other.attachedRigidbody;
			var point = other.bounds.ClosestPoint(self.bounds.center);
			return new Collision {
				collider = other,
				relativeVelocity = ((object)ro == null ? Vector3.zero : ro.velocity) - ((object)rs == null ? Vector3.zero : rs.velocity),
				contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized, thisCollider = self, otherCollider = other } }
			};
		}

		static void Send(Collider self, string message, object arg) {
			var go = self.gameObject;
			if ((object)go == null || !go.InScene || !go.activeInHierarchy) return;
			foreach (var c in go.m_Components.ToArray()) {
				var mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				var m = MonoBehaviour.FindMethod(mb.GetType(), message);
				if (m == null) continue;
				var routine = MonoBehaviour.Call(mb, m, arg) as IEnumerator;
				if (routine != null && go.activeInHierarchy) mb.StartCoroutine(routine);
			}
		}

		static bool Moves(Collider c) {
			return c is CharacterController || (object)c.attachedRigidbody != null || (object)c.GetComponentInParent<NavMeshAgent>() != null;
		}
		// Parts of one body (one object under the other), or on layers set to pass through each other.
		static bool Ignores(Collider a, Collider b) {
			return a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform) || Physics.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);
		}
		static bool Overlap(Bounds a, Bounds b, float tolerance) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++) if (amin[i] > bmax[i] + tolerance || bmin[i] > amax[i] + tolerance) return false;
			return true;
		}

		// Pushes self's object out of the solid colliders it overlaps, along the shallowest axis; returns the total push.
		internal static Vector3 PushOut(Collider self) {
			var total = Vector3.zero;
			var t = self.transform;
			foreach (var other in Colliders()) {
				if (other.isTrigger || ReferenceEquals(other, self) || Ignores(self, other)) continue;
				Bounds a = self.bounds, b = other.bounds;
				Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
				float best = float.MaxValue; var push = Vector3.zero;
				for (int i = 0; i < 3; i++) {
					float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
					if (up <= 0f || down <= 0f) { best = -1f; break; }
					if (up < best) { best = up; push = Vector3.zero; push[i] = up; }
					if (down < best) { best = down; push = Vector3.zero; push[i] = -down; }
				}
				if (best < 0f) continue;
				t.position += push;
				total += push;
			}
			return total;
		}

		// Whether self rests on top of a solid collider (within the contact tolerance).
		internal static bool StandsOn(Collider self) {
			var a = self.bounds;
			foreach (var other in Colliders()) {
				if (other.isTrigger || ReferenceEquals(other, self) || Ignores(self, other)) continue;
				var b = other.bounds;
				if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.z < b.max.z && b.min.z < a.max.z && Mathf.Abs(a.min.y - b.max.y) <= Contact) return true;
			}
			return false;
		}

		static void MoveBody(Rigidbody rb, float dt) {
			var v = rb.velocity;
			if (rb.useGravity) v += Physics.gravity * dt;
			var t = rb.transform;
			t.position += v * dt;
			foreach (var c in rb.GetComponents<Collider>()) {
				if (!c.Live || c.isTrigger) continue;
				var push = PushOut(c);
				for (int i = 0; i < 3; i++) if (push[i] != 0f && Mathf.Sign(push[i]) != Mathf.Sign(v[i])) v[i] = 0f;
				if (push.y > 0f) { v.x *= 0.8f; v.z *= 0.8f; } // friction on the ground
			}
			rb.velocity = v;
		}
	}
}
