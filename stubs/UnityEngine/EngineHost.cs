// Stand-in for UnityEngine's player (frame loop, build settings, Resources folders) as the host and tests drive it; this class itself is stand-in only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class EngineHost {
		internal static bool s_InFrame;

		public static void RegisterScene(int buildIndex, string name, Action build) { Application.s_Scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
		public static GameObject NewPrefab(string resourcesPath) {
			var go = new GameObject(resourcesPath.Substring(resourcesPath.LastIndexOf('/') + 1)) { m_Template = true };
			Resources.s_Assets[resourcesPath] = go;
			return go;
		}
		public static void RegisterResource(string resourcesPath, Object asset) { Resources.s_Assets[resourcesPath] = asset; }
		public static string PrefsPath { get { return PlayerPrefs.s_Path; } set { PlayerPrefs.s_Path = value; PlayerPrefs.s_Loaded = false; } }
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> LiveObjects() { return GameObject.s_All.Where(g => g.InScene).ToArray(); }

		public static void Reset() {
			foreach (var g in GameObject.s_All) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
			GameObject.s_All.Clear();
			MonoBehaviour.s_Live.Clear(); MonoBehaviour.s_Deferred.Clear(); MonoBehaviour.s_Deferring = false;
			MonoBehaviour.CancelAllInvokes();
			Coroutine.s_All.Clear();
			Object.s_PendingDestroy.Clear(); Object.s_TimedDestroy.Clear();
			Application.Reset(); Resources.s_Assets.Clear(); Resources.s_Placeholders.Clear();
			Time.Reset(); PlayerPrefs.Reset(); Random.seed = 0; Screen.SetResolution(1280, 720, true);
			QuitRequested = false; s_InFrame = false; Coroutine.s_InEndOfFrame = false;
			PhysicsWorld.Reset(); Input.Reset();
		}

		public static void Step() {
			Time.BeginFrame();
			s_InFrame = true;
			try {
				MonoBehaviour.RunStarts();
				// Here FixedUpdate runs at most once per Step and not at all at timeScale 0, while
				// Unity runs it once for each fixed timestep that has passed. Fixed-stage
				// coroutines also resume before physics here and after it in Unity.
				if (Time.timeScale > 0f) { MonoBehaviour.RunUpdate("FixedUpdate"); Coroutine.RunStage(Coroutine.Wait.Fixed); }
				PhysicsWorld.Step();
				MonoBehaviour.RunUpdate("Update");
				MonoBehaviour.RunInvokes();
				Coroutine.RunStage(Coroutine.Wait.NextFrame);
				Application.AdvanceAsyncLoads();
				MonoBehaviour.RunUpdate("LateUpdate");
				Object.ProcessDestroys();
				Coroutine.RunStage(Coroutine.Wait.EndOfFrame);
				Object.ProcessDestroys();
			} finally { s_InFrame = false; }
			Application.ProcessPendingLoad();
			Input.EndFrame();
		}
		public static void Run(float seconds) {
			double end = Time.s_Time + seconds - 1e-6, unscaledEnd = Time.s_Unscaled + seconds - 1e-6;
			while (Time.s_Time < end && !(Time.timeScale == 0f && Time.s_Unscaled >= unscaledEnd)) Step();
		}
	}
}
