// Stand-in for UnityEngine's Application: scene loading by build index or name (scenes the host registered), platform facts, OpenURL, Quit, log callbacks.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class Application {
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> s_Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static int s_Loaded, s_Pending = -1;
		static string s_LoadedName = "";
		static bool s_Loading;
		static readonly List<KeyValuePair<AsyncOperation, int>> s_AsyncLoads = new List<KeyValuePair<AsyncOperation, int>>();
		static readonly List<AsyncOperation> s_Activating = new List<AsyncOperation>();

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived = handler; }
		internal static void Log(string message, string stack, LogType type) { var h = logMessageReceived; if (h != null) h(message, stack, type); }

		public static int loadedLevel { get { return s_Loaded; } }
		public static string loadedLevelName { get { return s_LoadedName; } }
		public static int levelCount { get { return s_Scenes.Count; } }
		public static bool isLoadingLevel { get { return s_Loading || s_Pending >= 0; } }
		/// <summary>
		/// These device facts are fixed in this stub: never the editor, always Android, English,
		/// reachable over a local network, version "1.0". Unity reports the device and build it
		/// runs on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string version { get { return "1.0"; } }
		public static string bundleIdentifier { get { return "com.standin.game"; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		/// <summary>
		/// targetFrameRate and runInBackground are only stored in this stub; Unity applies them to
		/// the frame rate and to running while the app is unfocused.
		/// </summary>
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Unity gives an app-specific folder that is kept between runs; this stub uses a folder
		/// under the system temp path and creates it on each read.
		/// </summary>
		public static string persistentDataPath { get { var p = Path.Combine(Path.GetTempPath(), "standin-persistent"); Directory.CreateDirectory(p); return p; } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		/// <summary>
		/// Unity opens the URL with the system's handler; this stub only logs it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() {
			Debug.Log("Application.Quit");
			MonoBehaviour.SendToAll("OnApplicationQuit", null);
			EngineHost.QuitRequested = true;
		}

		static int IndexOf(string name) {
			foreach (var kv in s_Scenes) if (kv.Value.Key == name) return kv.Key;
			return -1;
		}
		static bool Check(int index, object asked) {
			if (s_Scenes.ContainsKey(index)) return true;
			Debug.LogError("Level '" + asked + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}
		public static void LoadLevel(int index) {
			if (!Check(index, index)) return;
			s_Pending = index;
			if (!EngineHost.s_InFrame) ProcessPendingLoad();
		}
		public static void LoadLevel(string name) { int i = IndexOf(name); if (Check(i, name)) LoadLevel(i); }
		public static AsyncOperation LoadLevelAsync(int index) {
			var op = new AsyncOperation();
			if (Check(index, index)) s_AsyncLoads.Add(new KeyValuePair<AsyncOperation, int>(op, index));
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string name) { int i = IndexOf(name); return Check(i, name) ? LoadLevelAsync(i) : new AsyncOperation(); }

		// Called each frame: async loads progress over two frames, then load at the end of the frame.
		internal static void AdvanceAsyncLoads() {
			foreach (var kv in s_AsyncLoads.ToArray()) {
				var op = kv.Key;
				op.progress = Mathf.Min(0.9f, op.progress + 0.45f);
				if (op.progress >= 0.9f && op.allowSceneActivation) {
					s_AsyncLoads.Remove(kv);
					s_Pending = kv.Value;
					s_Activating.Add(op);
				}
			}
		}
		internal static void ProcessPendingLoad() {
			if (s_Loading) return;
			while (s_Pending >= 0) {
				int index = s_Pending; s_Pending = -1;
				DoLoad(index);
				foreach (var op in s_Activating) { op.progress = 1f; op.isDone = true; }
				s_Activating.Clear();
			}
		}
		static void DoLoad(int index) {
			s_Loading = true;
			try {
				foreach (var go in GameObject.s_All.ToArray())
					if (go.InScene && (object)go.m_Transform.m_Parent == null && !go.m_KeepOnLoad) Object.DestroyNow(go);
				s_Loaded = index; s_LoadedName = s_Scenes[index].Key;
				Time.s_LevelLoad = Time.s_Time;
				MonoBehaviour.s_Deferring = true;
				try { s_Scenes[index].Value(); }
				catch (Exception e) { Debug.LogException(e); }
				finally { MonoBehaviour.FlushDeferred(); }
				MonoBehaviour.SendToAll("OnLevelWasLoaded", index);
				// What the scene's scripts destroyed as they woke (a second singleton) is gone before its first frame.
				Object.ProcessDestroys();
			} finally { s_Loading = false; }
		}
		internal static void Reset() {
			s_Scenes.Clear(); s_Loaded = 0; s_LoadedName = ""; s_Pending = -1; s_Loading = false;
			s_AsyncLoads.Clear(); s_Activating.Clear();
			logMessageReceived = null;
		}
	}
}
