// Stand-in for UnityEngine's legacy Animation, AnimationState and AnimationClip: nothing is animated; Play and
// CrossFade remember the clip played, which IsPlaying reports for the clip's length (one second when unknown).
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length = 1f;
	}

	public class AnimationState {
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return (object)clip == null ? 1f : clip.length; } }
		public float speed = 1f, time, weight;
		public bool enabled;
	}

	public class Animation : Behaviour {
		[System.NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		[System.NonSerialized] string m_Playing;
		[System.NonSerialized] float m_Until;
		public AnimationClip clip;

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return m_Playing != null && Time.time < m_Until; } }
		public bool IsPlaying(string name) { return m_Playing == name && isPlaying; }
		public bool Play() { return (object)clip != null && Play(clip.name); }
		/// <summary>
		/// Any name is played and gives true in this stub, even one with no clip; Unity returns
		/// false for an animation it does not have.
		/// </summary>
		public bool Play(string animation) {
			var s = this[animation];
			m_Playing = animation;
			m_Until = Time.time + s.length / (s.speed != 0f ? s.speed : 1f);
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { m_Playing = null; }
	}
}
