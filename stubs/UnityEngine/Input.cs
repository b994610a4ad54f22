// Stand-in for UnityEngine's Input: keys, mouse buttons, axes and touches as the host feeds them.
// Host side (stand-in only): SetKey, SetMouse, SetAxis, SetTouches, and TouchBegin/TouchMove/TouchEnd for one finger.
// EndFrame (called by EngineHost.Step after each frame) clears the Down/Up flags and moves the touches on:
// Began/Moved become Stationary, Ended/Canceled are dropped.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Keys, mouse buttons, axes and touches hold only what the host last set; no device is read.
	/// </summary>
	public sealed class Input {
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static List<Touch> s_Touches = new List<Touch>();
		static Vector3 s_Mouse;

		public static bool multiTouchEnabled { get; set; }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis here, whereas Unity's GetAxis smooths keyboard and
		/// joystick input and GetAxisRaw does not.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// ---- host side (stand-in only) ----
		public static void SetKey(KeyCode key, bool held) {
			if (held && s_Held.Add(key)) s_Down.Add(key);
			if (!held && s_Held.Remove(key)) s_Up.Add(key);
		}
		public static void SetMouse(Vector3 position, bool down) { SetMouse(position, down, 0); }
		public static void SetMouse(Vector3 position, bool down, int button) { s_Mouse = position; SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
		// This frame's touches, exactly as given.
		public static void SetTouches(params Touch[] touches) { s_Touches = touches.ToList(); }
		// One finger: down (Began, tapCount 1), moved (Moved, with its deltaPosition), lifted (Ended).
		public static void TouchBegin(int fingerId, Vector2 position) {
			s_Touches.RemoveAll(t => t.fingerId == fingerId);
			s_Touches.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime });
		}
		public static void TouchMove(int fingerId, Vector2 position) { Change(fingerId, position, TouchPhase.Moved); }
		public static void TouchEnd(int fingerId) { int i = s_Touches.FindIndex(t => t.fingerId == fingerId); if (i >= 0) Change(fingerId, s_Touches[i].position, TouchPhase.Ended); }
		static void Change(int fingerId, Vector2 position, TouchPhase phase) {
			int i = s_Touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) return;
			var t0 = s_Touches[i];
			t0.deltaPosition = position - t0.position; t0.position = position; t0.phase = phase; t0.deltaTime = Time.deltaTime;
			s_Touches[i] = t0;
		}

		internal static void EndFrame() {
			s_Down.Clear(); s_Up.Clear();
			s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < s_Touches.Count; i++) {
				var t = s_Touches[i];
				if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_Touches[i] = t; }
			}
		}
		internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); s_Touches.Clear(); s_Mouse = Vector3.zero; }
	}
}
