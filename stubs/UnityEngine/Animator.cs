// Stand-in for UnityEngine's Animator and AnimatorStateInfo: no animation is evaluated. The Animator keeps the
// parameters set on it, and per layer the state last played (Play/CrossFade), which GetCurrentAnimatorStateInfo
// reports (IsName, nameHash, normalizedTime over a one-second state).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string m_FullName, m_ShortName;
		internal float m_NormalizedTime, m_Length;
		public bool IsName(string name) { return name == m_FullName || name == m_ShortName; }
		public int nameHash { get { return Animator.StringToHash(m_FullName); } }
		public int fullPathHash { get { return Animator.StringToHash(m_FullName); } }
		public int shortNameHash { get { return Animator.StringToHash(m_ShortName); } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return false; } }
		/// <summary>
		/// Unity compares this with the tag of the current state; states here have no tags, so it
		/// is always false.
		/// </summary>
		public bool IsTag(string tag) { return false; }
		public override string ToString() { return m_FullName + " (" + m_NormalizedTime + ")"; }
	}

	public class Animator : Behaviour {
		const float StateLength = 1f;
		[System.NonSerialized] readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		[System.NonSerialized] readonly Dictionary<int, KeyValuePair<string, float>> m_States = new Dictionary<int, KeyValuePair<string, float>>(); // layer -> (full name, start time)
		public float speed = 1f;
		public bool applyRootMotion;

		public void SetFloat(string name, float value) { m_Params[name] = value; }
		/// <summary>
		/// dampTime and deltaTime are ignored in this stub, and the value is set at once; Unity
		/// moves the parameter toward the value over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Params[name] = value; }
		public float GetFloat(string name) { float v; return m_Params.TryGetValue(name, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public int GetInteger(string name) { return (int)GetFloat(name); }
		public void SetBool(string name, bool value) { m_Params[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { return GetFloat(name) != 0f; }
		public void SetTrigger(string name) { m_Params[name] = 1f; }
		public void ResetTrigger(string name) { m_Params[name] = 0f; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (layer < 0) layer = 0;
			string full = stateName.IndexOf('.') >= 0 ? stateName : (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + stateName;
			float start = Time.time;
			if (!float.IsNegativeInfinity(normalizedTime)) start -= normalizedTime * StateLength / (speed != 0f ? speed : 1f);
			m_States[layer] = new KeyValuePair<string, float>(full, start);
		}
		/// <summary>
		/// transitionDuration is ignored in this stub: the new state starts at once, so
		/// IsInTransition never reports a blend, unlike Unity.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer, normalizedTime); }
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			KeyValuePair<string, float> s;
			if (!m_States.TryGetValue(layerIndex, out s)) s = new KeyValuePair<string, float>("", Time.time);
			return new AnimatorStateInfo {
				m_FullName = s.Key, m_ShortName = s.Key.Substring(s.Key.LastIndexOf('.') + 1),
				m_NormalizedTime = (Time.time - s.Value) * speed / StateLength, m_Length = StateLength
			};
		}

		// Unity hashes names with CRC-32.
		public static int StringToHash(string name) {
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}
}
