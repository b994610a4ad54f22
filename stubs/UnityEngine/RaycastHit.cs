// Stand-in for UnityEngine's RaycastHit: what a Physics query struck, where, and how far along the ray.
namespace UnityEngine {
	public struct RaycastHit {
		internal Collider m_Collider;
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return (object)m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return (object)m_Collider == null ? null : m_Collider.GetComponent<Rigidbody>(); } }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}
}
