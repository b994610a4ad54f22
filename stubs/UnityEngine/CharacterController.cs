// Stand-in for UnityEngine's CharacterController: an upright capsule; Move shifts the transform and then pushes it
// out of solid colliders, grounded when it stands on one.
namespace UnityEngine {
	public class CharacterController : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public float skinWidth { get; set; }
		public float stepOffset { get; set; }
		public float slopeLimit { get; set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CharacterController() { radius = 0.5f; height = 2f; skinWidth = 0.08f; stepOffset = 0.3f; slopeLimit = 45f; }
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius); }

		public void Move(Vector3 motion) {
			var t = transform;
			var before = t.position;
			t.position = before + motion;
			isGrounded = PhysicsWorld.PushOut(this).y > 0f || (motion.y <= 0f && PhysicsWorld.StandsOn(this));
			velocity = Time.deltaTime > 0f ? (t.position - before) / Time.deltaTime : Vector3.zero;
		}
		public bool SimpleMove(Vector3 speed) {
			speed.y = 0f;
			Move((speed + Physics.gravity) * Time.deltaTime);
			return isGrounded;
		}
	}
}
