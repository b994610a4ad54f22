// Stand-in for UnityEngine's Rigidbody: a velocity (and gravity unless kinematic) that PhysicsWorld applies each frame,
// stopping at solid colliders.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public Rigidbody() { useGravity = true; }
	}
}
