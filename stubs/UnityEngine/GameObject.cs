// Stand-in for UnityEngine's GameObject: name, tag, layer, active flag, components, Find, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true, m_Template, m_KeepOnLoad;
		internal string m_Tag = "Untagged";
		internal int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			s_All.Add(this);
			m_Transform = new Transform();
			Attach(m_Transform);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, while Unity throws if the tag is not defined in the Tag
		/// Manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		/// <summary>
		/// Any int is stored here, while Unity takes only layers 0 to 31 and logs an error for
		/// other values.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { var p = m_Transform.m_Parent; return m_Active && ((object)p == null || p.m_GameObject.activeInHierarchy); } }
		public bool isStatic { get; set; }
		// In the running scene: not destroyed and not part of a prefab template.
		internal bool InScene { get { return !m_Destroyed && !m_Transform.root.m_GameObject.m_Template; } }
		internal List<GameObject> Tree() { var l = new List<GameObject>(); Collect(l, true); return l; }
		void Collect(List<GameObject> l, bool includeInactive) {
			if (!includeInactive && !m_Active) return;
			l.Add(this);
			foreach (var c in m_Transform.m_Children.ToArray()) c.m_GameObject.Collect(l, includeInactive);
		}

		public void SetActive(bool value) {
			if (m_Active == value) return;
			m_Active = value;
			MonoBehaviour.RefreshTree(this);
		}
		/// <summary>
		/// A tag that is not defined just gives false here, while Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		internal void Attach(Component c) {
			c.m_GameObject = this;
			m_Components.Add(c);
			c.OnAttached();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(componentType, true);
			if (c is MonoBehaviour) InitSerialized(c, 0);
			Attach(c);
			var mb = c as MonoBehaviour;
			if ((object)mb != null) MonoBehaviour.Refresh(mb);
			return c;
		}

		// As Unity's serializer does for a new script: null serialized arrays, lists, strings and [Serializable] classes become empty ones.
		static void InitSerialized(object target, int depth) {
			if (depth > 6) return;
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) || f.GetValue(target) != null) continue;
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					var v = Activator.CreateInstance(t); f.SetValue(target, v); InitSerialized(v, depth + 1);
				}
			}
		}

		public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { foreach (var c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
		public Component[] GetComponents(Type type) { return m_Components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) {
			var l = new List<GameObject>(); Collect(l, includeInactive);
			foreach (var g in l) { var c = g.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			var l = new List<GameObject>(); Collect(l, includeInactive);
			return l.SelectMany(g => g.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

		public Component GetComponentInParent(Type type) {
			for (var t = m_Transform; (object)t != null; t = t.m_Parent) {
				if (!t.m_GameObject.activeInHierarchy) continue;
				var c = t.m_GameObject.GetComponent(type); if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) {
			var r = new List<Component>();
			for (var t = m_Transform; (object)t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.activeInHierarchy) r.AddRange(t.m_GameObject.GetComponents(type));
			return r.ToArray();
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool got = MonoBehaviour.SendToObject(this, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver && InScene && activeInHierarchy) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool got = false;
			for (var t = m_Transform; (object)t != null; t = t.m_Parent) got |= MonoBehaviour.SendToObject(t.m_GameObject, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver && InScene && activeInHierarchy) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			bool got = false;
			var l = new List<GameObject>(); Collect(l, false);
			foreach (var g in l) got |= MonoBehaviour.SendToObject(g, methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver && InScene && activeInHierarchy) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name) {
			if (name == null) return null;
			if (name.IndexOf('/') < 0) {
				foreach (var g in s_All) if (g.name == name && g.InScene && g.activeInHierarchy) return g;
				return null;
			}
			bool rooted = name.StartsWith("/");
			var path = name.TrimStart('/');
			int i = path.IndexOf('/');
			string first = i < 0 ? path : path.Substring(0, i), rest = i < 0 ? null : path.Substring(i + 1);
			foreach (var g in s_All.ToArray()) {
				if (g.name != first || !g.InScene || (rooted && (object)g.m_Transform.m_Parent != null)) continue;
				var t = rest == null ? g.m_Transform : g.m_Transform.Find(rest);
				if ((object)t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here and null from the two wrappers
		/// above, while Unity throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return s_All.Where(g => g.m_Tag == tag && g.InScene && g.activeInHierarchy).ToArray(); }
	}
}
