// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and CapsuleCollider: simple shapes, seen by
// Physics and PhysicsWorld as their world axis-aligned bounds (a sphere exactly, for rays).
namespace UnityEngine {
	public class Collider : Component {
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		// The shape in the object's own space, as a box (center, size); the world bounds enclose its corners.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }
		public Bounds bounds {
			get {
				Vector3 c, s;
				LocalBox(out c, out s);
				var t = transform;
				var b = new Bounds(t.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(t.TransformPoint(c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		internal bool Live { get { return m_Enabled && !m_Destroyed && (object)m_GameObject != null && m_GameObject.InScene && m_GameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public BoxCollider() { size = Vector3.one; }
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; }
		public SphereCollider() { radius = 0.5f; }
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (2f * radius); }
	}

	public class CapsuleCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public int direction { get; set; } // 0 x, 1 y, 2 z
		public CapsuleCollider() { radius = 0.5f; height = 2f; direction = 1; }
		internal override void LocalBox(out Vector3 c, out Vector3 s) {
			c = center; s = Vector3.one * (2f * radius);
			s[direction] = Mathf.Max(height, 2f * radius);
		}
	}
}
