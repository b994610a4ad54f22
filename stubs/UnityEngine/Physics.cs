// Stand-in for UnityEngine's Physics: ray queries (Raycast, RaycastAll, Linecast) and OverlapSphere against the live
// colliders' simple shapes. As in Unity, a ray that starts inside a collider does not hit it; triggers are hit too.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly int[] s_Ignored = new int[32]; // per layer, the layers it passes through

		// Whether colliders on these layers pass through each other (no push, no trigger or collision messages).
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (ignore) { s_Ignored[layer1] |= 1 << layer2; s_Ignored[layer2] |= 1 << layer1; }
			else { s_Ignored[layer1] &= ~(1 << layer2); s_Ignored[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_Ignored[layer1] & (1 << layer2)) != 0; }
		internal static void Reset() { System.Array.Clear(s_Ignored, 0, 32); }

		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			var all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			var hits = new List<RaycastHit>();
			foreach (var c in PhysicsWorld.Colliders()) {
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit h;
				if (Hit(c, ray, maxDistance, out h)) hits.Add(h);
			}
			// The hits are sorted by distance here, whereas Unity's RaycastAll returns its hits in
			// no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
			return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
			return PhysicsWorld.Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction;
			float dist;
			Vector3 normal;
			var sphere = c as SphereCollider;
			if ((object)sphere != null) {
				var s = sphere.transform.lossyScale;
				Vector3 center = sphere.transform.TransformPoint(sphere.center);
				float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				Vector3 oc = o - center;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
				if (cc <= 0f) return false; // starts inside
				float disc = b * b - cc;
				if (disc < 0f) return false;
				dist = -b - Mathf.Sqrt(disc);
				if (dist < 0f) return false;
				normal = (o + d * dist - center).normalized;
			} else {
				// Any collider that is not a SphereCollider is tested as its world axis-aligned
				// bounds here, unlike Unity, which tests the collider's real shape. A rotated box,
				// a capsule or a mesh can therefore be hit in empty space inside those bounds, and
				// the normal always lies along a world axis.
				var bounds = c.bounds;
				Vector3 min = bounds.min, max = bounds.max;
				if (bounds.Contains(o)) return false; // starts inside
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3; i++) {
					if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
				}
				if (tmin > tmax || tmin < 0f) return false;
				dist = tmin;
				normal = Vector3.zero;
				normal[axis] = d[axis] > 0f ? -1f : 1f;
			}
			if (dist > maxDistance) return false;
			hit.m_Collider = c;
			hit.point = o + d * dist;
			hit.normal = normal;
			hit.distance = dist;
			return true;
		}
	}
}
