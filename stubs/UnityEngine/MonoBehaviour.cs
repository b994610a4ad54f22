// Stand-in for UnityEngine's MonoBehaviour: script messages found by name (Awake, OnEnable, Start, Update, ...), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken, m_On, m_Started;
		/// <summary>
		/// Only stored here, and nothing shown reads it; in Unity, setting it false makes OnGUI
		/// skip the GUILayout layout pass.
		/// </summary>
		public bool useGUILayout { get; set; }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = Call(this, m, value) as IEnumerator;
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }

		// ---- invoke ----
		class Pending { public MonoBehaviour target; public string name; public double due; public float rate; }
		static readonly List<Pending> s_Invokes = new List<Pending>();
		public void Invoke(string methodName, float time) { s_Invokes.Add(new Pending { target = this, name = methodName, due = Time.s_Time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { s_Invokes.Add(new Pending { target = this, name = methodName, due = Time.s_Time + time, rate = repeatRate }); }
		public void CancelInvoke() { s_Invokes.RemoveAll(p => p.target == (object)this); }
		public void CancelInvoke(string methodName) { s_Invokes.RemoveAll(p => p.target == (object)this && p.name == methodName); }
		public bool IsInvoking() { return s_Invokes.Any(p => p.target == (object)this); }
		public bool IsInvoking(string methodName) { return s_Invokes.Any(p => p.target == (object)this && p.name == methodName); }
		public static void print(object message) { Debug.Log(message); }

		internal static void CancelAllInvokes() { s_Invokes.Clear(); }
		internal static void RunInvokes() {
			foreach (var p in s_Invokes.ToArray()) {
				if (!s_Invokes.Contains(p)) continue;
				if (p.target.m_Destroyed) { s_Invokes.Remove(p); continue; }
				if (p.due > Time.s_Time + 1e-6) continue;
				if (p.rate > 0f) p.due += p.rate; else s_Invokes.Remove(p);
				var m = FindMethod(p.target.GetType(), p.name);
				if (m == null) Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.name + " couldn't be called.");
				else Call(p.target, m, null);
			}
		}

		// ---- the life cycle ----
		internal static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
		internal static bool s_Deferring;
		internal static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();

		// Brings the script's Awake/OnEnable/OnDisable state in line with its object (active, in the scene) and enabled flag.
		internal static void Refresh(MonoBehaviour mb) {
			if (mb.m_Destroyed) return;
			var go = mb.m_GameObject;
			bool active = go.activeInHierarchy && go.InScene;
			if (active && !mb.m_Awoken) {
				if (s_Deferring) { if (!s_Deferred.Contains(mb)) s_Deferred.Add(mb); return; }
				mb.m_Awoken = true;
				s_Live.Add(mb);
				Send(mb, "Awake", null);
				if (mb.m_Destroyed) return;
				active = go.activeInHierarchy && go.InScene;
			}
			bool on = active && mb.m_Enabled && mb.m_Awoken;
			if (on && !mb.m_On) { mb.m_On = true; Send(mb, "OnEnable", null); }
			else if (!on && mb.m_On) { mb.m_On = false; Send(mb, "OnDisable", null); }
			if (!active) Coroutine.Stop(mb, c => true);
		}
		internal static void RefreshTree(GameObject go) {
			foreach (var g in go.Tree())
				foreach (var c in g.m_Components.ToArray()) { var mb = c as MonoBehaviour; if ((object)mb != null) Refresh(mb); }
		}
		internal static void FlushDeferred() {
			s_Deferring = false;
			var l = s_Deferred.ToArray(); s_Deferred.Clear();
			foreach (var mb in l) Refresh(mb);
		}
		internal static void DisableForDestroy(Component c) {
			var mb = c as MonoBehaviour;
			if ((object)mb != null && mb.m_On) { mb.m_On = false; Send(mb, "OnDisable", null); }
		}
		internal static void DestroyComponent(Component c) {
			if (c.m_Destroyed) return;
			var mb = c as MonoBehaviour;
			if ((object)mb != null) {
				Coroutine.Stop(mb, x => true);
				mb.CancelInvoke();
				if (mb.m_Awoken) Send(mb, "OnDestroy", null);
				s_Live.Remove(mb);
				s_Deferred.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		internal static void RunStarts() {
			for (bool again = true; again; ) {
				again = false;
				foreach (var mb in s_Live.ToArray()) {
					if (mb.m_Started || !mb.m_On || mb.m_Destroyed || !mb.m_GameObject.InScene) continue;
					mb.m_Started = true; again = true;
					var m = FindMethod(mb.GetType(), "Start");
					if (m == null) continue;
					var e = Call(mb, m, null) as IEnumerator;
					if (e != null && !mb.m_Destroyed) Coroutine.Start(mb, e, "Start");
				}
			}
		}
		internal static void RunUpdate(string message) {
			foreach (var mb in s_Live.ToArray()) {
				if (!mb.m_Started || !mb.m_On || mb.m_Destroyed || !mb.m_GameObject.InScene) continue;
				Send(mb, message, null);
			}
		}
		// Sends a message to every live script that has it (OnLevelWasLoaded, OnApplicationQuit, ...).
		internal static void SendToAll(string message, object arg) {
			foreach (var mb in s_Live.ToArray())
				if (!mb.m_Destroyed && mb.m_GameObject.InScene && mb.m_GameObject.activeInHierarchy) Send(mb, message, arg);
		}
		// SendMessage: every script of an active object in the scene, enabled or not; true if one had the method.
		internal static bool SendToObject(GameObject go, string message, object arg) {
			if (!go.InScene || !go.activeInHierarchy) return false;
			bool got = false;
			foreach (var c in go.m_Components.ToArray()) {
				var mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				var m = FindMethod(mb.GetType(), message);
				if (m == null) continue;
				got = true;
				Call(mb, m, arg);
			}
			return got;
		}

		// ---- finding and calling methods by name, as Unity does ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo FindMethod(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return byName[name] = found;
		}
		internal static object Send(object target, string message, object arg) {
			var m = FindMethod(target.GetType(), message);
			return m == null ? null : Call(target, m, arg);
		}
		internal static object Call(object target, MethodInfo m, object arg) {
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				var pt = ps[0].ParameterType;
				args = new[] { arg != null || !pt.IsValueType ? arg : Activator.CreateInstance(pt) };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}
	}
}
