// Stand-in for UnityEngine's Resources: returns the prefabs and assets the host registered under a path; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public sealed class Resources {
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Clean(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }
		// The asset as the type asked for: a prefab gives its root's component when a Component type is asked.
		static Object As(Object a, Type type) {
			if ((object)a == null || a.m_Destroyed) return null;
			if (type.IsInstanceOfType(a)) return a;
			var go = a as GameObject;
			if ((object)go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance) {
			path = Clean(path);
			Object a;
			if (s_Assets.TryGetValue(path, out a)) return As(a, systemTypeInstance);
			if (typeof(GameObject).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
			var key = systemTypeInstance.FullName + ":" + path;
			// A path that is not registered gives a cached blank object of the asked type, with a
			// Texture2D used for abstract or base types. Unity returns null instead.
			if (!s_Placeholders.TryGetValue(key, out a)) s_Placeholders[key] = a = Placeholder(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
			return a;
		}
		static Object Placeholder(Type type, string name) {
			if (type.IsAbstract || type.IsAssignableFrom(typeof(Texture2D))) type = typeof(Texture2D);
			Object o = null;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { try { o = (Object)Activator.CreateInstance(type, 2, 2); } catch (Exception) { } }
			if ((object)o != null) o.name = name;
			return o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			path = Clean(path);
			string prefix = path.Length == 0 ? "" : path + "/";
			return s_Assets.Where(kv => kv.Key.Equals(path, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				.Select(kv => As(kv.Value, systemTypeInstance)).Where(o => (object)o != null).ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// Comes back already done with the asset loaded, unlike Unity, where the request finishes
		/// on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true, progress = 1f }; }

		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
