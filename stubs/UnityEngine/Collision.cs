// Stand-in for UnityEngine's Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive about the other collider.
namespace UnityEngine {
	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		/// <summary>
		/// This and transform always follow the collider here, while Unity follows the attached
		/// rigidbody when there is one.
		/// </summary>
		public GameObject gameObject { get { return (object)collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return (object)collider == null ? null : collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}
}
