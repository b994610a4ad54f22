// Stand-in for UnityEngine's AudioSource: plays nothing; keeps its settings, and isPlaying while a clip "plays"
// (for the clip's length, or until Stop when it loops).
namespace UnityEngine {
	public class AudioSource : Behaviour {
		[System.NonSerialized] float m_Until = -1f;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		public bool isPlaying { get { return m_Until >= 0f && (loop || Time.time < m_Until); } }
		public void Play() { m_Until = Time.time + ((object)clip == null ? 0f : clip.length); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_Until = -1f; }
	}
}
