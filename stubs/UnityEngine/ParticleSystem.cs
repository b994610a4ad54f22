// Stand-in for UnityEngine's ParticleSystem (Unity 4 properties): emits nothing; remembers whether it plays.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float startRotation, startSize = 1f, startSpeed = 5f, startLifetime = 5f, duration = 5f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		/// <summary>
		/// Clear and Emit do nothing here, whereas Unity's remove or spawn particles.
		/// </summary>
		public void Clear() { }
		public void Emit(int count) { }
	}
}
