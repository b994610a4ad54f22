// Stand-in for UnityEngine's NavMeshAgent (Unity 4, in namespace UnityEngine) and OffMeshLinkData: no navigation mesh;
// the agent walks straight toward its destination at its speed, once a frame (PhysicsWorld.Step), until it is within
// stoppingDistance. Stop() halts it; SetDestination or Resume() sets it walking again.
namespace UnityEngine {
	public struct OffMeshLinkData {
		public bool activated { get { return false; } }
		public bool valid { get { return false; } }
	}

	public class NavMeshAgent : Behaviour {
		Vector3 m_Destination;
		/// <summary>
		/// acceleration, angularSpeed, radius, height, baseOffset and autoBraking are never read by
		/// Tick, which moves at full speed and turns at once; Unity's agent ramps its speed by
		/// acceleration and turns at angularSpeed.
		/// </summary>
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
		public bool updatePosition = true, updateRotation = true, autoBraking = true;
		public bool hasPath { get; private set; }
		/// <summary>
		/// Always false here, as is isOnOffMeshLink, while isOnNavMesh is always true; in Unity all
		/// three depend on the navigation mesh.
		/// </summary>
		public bool pathPending { get { return false; } }
		public bool isStopped { get; set; }
		public bool isOnNavMesh { get { return true; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity { get { return velocity; } }
		public Vector3 nextPosition { get { return transform.position; } }
		public Vector3 steeringTarget { get { return m_Destination; } }
		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		public bool SetDestination(Vector3 target) { m_Destination = target; hasPath = true; isStopped = false; return true; }
		public void Stop() { isStopped = true; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { isStopped = false; }
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; velocity = Vector3.zero; return true; }

		internal void Tick(float dt) {
			if (!hasPath || isStopped || dt <= 0f) { velocity = Vector3.zero; return; }
			var t = transform;
			var to = m_Destination - t.position;
			float step = Mathf.Min(speed * dt, to.magnitude - stoppingDistance);
			if (step <= 0f) { velocity = Vector3.zero; if (to.magnitude <= 1e-4f) hasPath = false; return; }
			var dir = to.normalized;
			velocity = dir * speed;
			if (updatePosition) t.position += dir * step;
			var flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) t.rotation = Quaternion.LookRotation(flat);
			if (step >= to.magnitude - 1e-4f) hasPath = false;
		}
	}
}
