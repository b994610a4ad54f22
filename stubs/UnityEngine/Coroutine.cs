// Stand-in for UnityEngine's Coroutine and yield instructions (WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation), with the scheduler that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	// Anything yielded that has this is waited for until isDone (WWW implements it).
	internal interface IYieldUntilDone { bool isDone { get; } }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction, IYieldUntilDone {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
		public AsyncOperation() { allowSceneActivation = true; }
		internal static AsyncOperation Done() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Until }
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		Wait m_Wait; int m_Frame; double m_Until; object m_For;

		internal static readonly List<Coroutine> s_All = new List<Coroutine>();
		internal static bool s_InEndOfFrame;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			// In this stub a null routine is logged and gives null, whereas Unity's StartCoroutine
			// throws a NullReferenceException.
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
			if (!owner.m_GameObject.activeInHierarchy || !owner.m_GameObject.InScene || owner.m_Destroyed) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_All.Add(c);
			c.Advance();
			return c;
		}
		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (var c in s_All.ToArray()) if (c.m_Owner == (object)owner && which(c)) c.Finish();
		}
		void Finish() { m_Done = true; s_All.Remove(this); }

		void Advance() {
			while (!m_Done) {
				if (m_Stack.Count == 0) { Finish(); return; }
				var e = m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				m_Frame = Time.frameCount; m_For = null;
				if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds; }
				else if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; if (s_InEndOfFrame) m_Frame++; }
				else if (y is WaitForFixedUpdate) m_Wait = Wait.Fixed;
				else if (y is Coroutine || y is IYieldUntilDone || (y != null && IsDoneProperty(y.GetType()) != null)) { m_Wait = Wait.Until; m_For = y; }
				else m_Wait = Wait.NextFrame;
				return;
			}
		}

		/// <summary>
		/// This lets any yielded object with a bool isDone property be waited on until it turns
		/// true, while Unity treats a yielded object it does not know as a wait of one frame.
		/// </summary>
		static PropertyInfo IsDoneProperty(Type t) {
			var p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return p != null && p.PropertyType == typeof(bool) ? p : null;
		}
		bool Ready(Wait stage) {
			if (stage == Wait.EndOfFrame) return m_Wait == Wait.EndOfFrame && Time.frameCount >= m_Frame;
			if (m_Wait != stage && !(stage == Wait.NextFrame && (m_Wait == Wait.Seconds || m_Wait == Wait.Until))) return false;
			if (Time.frameCount <= m_Frame) return false;
			if (m_Wait == Wait.Seconds) return Time.s_Time + 1e-6 >= m_Until;
			if (m_Wait == Wait.Until) {
				if (m_For is Coroutine) return ((Coroutine)m_For).m_Done;
				if (m_For is IYieldUntilDone) return ((IYieldUntilDone)m_For).isDone;
				return (bool)IsDoneProperty(m_For.GetType()).GetValue(m_For, null);
			}
			return true;
		}

		// Resumes the coroutines waiting for this stage of the frame (NextFrame = after Update, Fixed, EndOfFrame).
		internal static void RunStage(Wait stage) {
			s_InEndOfFrame = stage == Wait.EndOfFrame;
			foreach (var c in s_All.ToArray()) {
				if (c.m_Done) continue;
				var go = c.m_Owner.m_GameObject;
				if (c.m_Owner.m_Destroyed || !go.activeInHierarchy || !go.InScene) { c.Finish(); continue; }
				if (c.Ready(stage)) c.Advance();
			}
			s_InEndOfFrame = false;
		}
	}
}
