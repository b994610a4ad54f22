// Stand-in for UnityEngine's AudioClip: a named asset with a length; holds no sound.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; set; }
		public int samples { get { return (int)(length * frequency); } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 1; } }
	}
}
