// Stand-in for UnityEngine's Object: names, ids, Unity's fake null, Destroy (end of frame), DontDestroyOnLoad, Instantiate (tree copy), FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object {
		static int s_NextId;
		/// <summary>
		/// IDs here are positive and count up from 1, while Unity gives objects created at runtime
		/// negative IDs.
		/// </summary>
		internal int m_InstanceID = ++s_NextId;
		internal bool m_Destroyed;
		internal string m_Name = "";
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> s_TimedDestroy = new List<KeyValuePair<Object, double>>();

		public string name {
			get { var c = this as Component; return (object)c != null && (object)c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { var c = this as Component; if ((object)c != null && (object)c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_InstanceID; }
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other) {
			var o = other as Object;
			if ((object)o == null && other != null) return false;
			return CompareBaseObjects(this, o);
		}
		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		static bool CompareBaseObjects(Object a, Object b) {
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return a.m_Destroyed;
			if (an) return b.m_Destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return CompareBaseObjects(a, b); }
		public static bool operator !=(Object a, Object b) { return !CompareBaseObjects(a, b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }

		// ---- destroying ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if ((object)obj == null || obj.m_Destroyed) return;
			if (t > 0f) s_TimedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
			else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored and every object is destroyed, while Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		internal static void ProcessDestroys() {
			for (int i = 0; i < s_TimedDestroy.Count; i++)
				if (s_TimedDestroy[i].Value <= Time.s_Time + 1e-6) { Destroy(s_TimedDestroy[i].Key); s_TimedDestroy.RemoveAt(i--); }
			while (s_PendingDestroy.Count > 0) {
				var o = s_PendingDestroy[0]; s_PendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj) {
			if ((object)obj == null || obj.m_Destroyed) return;
			var go = obj as GameObject;
			if ((object)go != null) {
				var tree = go.Tree();
				foreach (var g in tree) foreach (var c in g.m_Components.ToArray()) MonoBehaviour.DisableForDestroy(c);
				foreach (var g in tree) {
					foreach (var c in g.m_Components.ToArray()) MonoBehaviour.DestroyComponent(c);
					g.m_Destroyed = true;
					GameObject.s_All.Remove(g);
				}
				var p = go.m_Transform.m_Parent;
				if ((object)p != null) p.m_Children.Remove(go.m_Transform);
				return;
			}
			var comp = obj as Component;
			if ((object)comp != null) {
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				MonoBehaviour.DisableForDestroy(comp);
				MonoBehaviour.DestroyComponent(comp);
				comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			// Given a child, this stub marks that child's root to be kept, while Unity applies
			// DontDestroyOnLoad only to root objects and warns when given a child.
			if ((object)go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		// ---- finding ----
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) {
			var r = new List<Object>();
			foreach (var go in GameObject.s_All.ToArray()) {
				if (!go.InScene || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		// ---- instantiating ----
		public static Object Instantiate(Object original) { return Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, true, position, rotation); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		class RefEq : IEqualityComparer<object> {
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot) {
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
			if ((object)srcGo == null) {
				// An object with no GameObject is copied shallowly, so its reference fields are
				// shared; an instantiated Material here shares its property dictionary with the
				// original, while Unity's copy is independent.
				var copy = (Object)original.MemberwiseClone();
				copy.m_InstanceID = ++s_NextId; copy.m_Destroyed = false; copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(new RefEq());
			var root = CloneTree(srcGo, null, map);
			root.m_Template = true; // kept out of the scene until its fields are in place
			foreach (var kv in map.ToArray()) {
				var sc = kv.Key as Component;
				if ((object)sc != null && !(sc is Transform)) CopyFields(sc, kv.Value, sc.GetType(), map);
			}
			root.m_Name = srcGo.name + "(Clone)";
			root.m_Template = false;
			var t = root.m_Transform;
			if ((object)parent != null) t.SetParentInternal(parent, worldStays);
			if (setPose) { t.position = pos; t.rotation = rot; }
			MonoBehaviour.RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map) {
			var go = new GameObject(src.name);
			if ((object)parent != null) { go.m_Transform.m_Parent = parent.m_Transform; parent.m_Transform.m_Children.Add(go.m_Transform); }
			if ((object)parent == null) go.m_Template = true;
			go.m_Tag = src.m_Tag; go.m_Layer = src.m_Layer; go.m_Active = src.m_Active; go.hideFlags = src.hideFlags;
			map[src] = go;
			var st = src.m_Transform; var t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (var c in src.m_Components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				var b = c as Behaviour;
				if ((object)b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			foreach (var ch in st.m_Children.ToArray()) CloneTree(ch.gameObject, go, map);
			return go;
		}

		static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map) {
			for (var t = type; t != null && Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every field not marked NonSerialized is copied, private ones included, while
					// Unity copies only public or SerializeField fields and leaves the others at
					// the values the new script's constructor gives them.
					if (f.IsNotSerialized) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			// A null field stays null here, while Unity's serializer gives the copy a new default
			// instance for a null field of a serializable class type.
			if (v == null) return null;
			object done;
			var type = v.GetType();
			if (v is Object) return map.TryGetValue(v, out done) ? done : v;
			if (type.IsValueType || v is string) return v;
			if (map.TryGetValue(v, out done)) return done;
			var d = v as Delegate;
			// Unity's serializer does not copy plain delegate fields, so in Unity the copy gets
			// the value its constructor sets; here the handlers are carried over.
			if (d != null) { // a handler on an object of the tree is pointed at its copy; others are shared
				Delegate r = null;
				foreach (var h in d.GetInvocationList())
					r = Delegate.Combine(r, h.Target is Object && map.TryGetValue(h.Target, out done) ? Delegate.CreateDelegate(type, done, h.Method) : h);
				return r;
			}
			var arr = v as Array;
			if (arr != null && arr.Rank == 1) {
				var na = Array.CreateInstance(type.GetElementType(), arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(type);
				map[v] = nl;
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (type.IsSerializable && (type.Namespace == null || !type.Namespace.StartsWith("System"))) {
				var n = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
				map[v] = n;
				CopyFields(v, n, type, map);
				return n;
			}
			// Any other reference, such as a Dictionary or an instance of a class not marked
			// Serializable, is shared with the original, while Unity does not copy such fields and
			// the copy keeps its constructor's value.
			return v;
		}
	}
}
