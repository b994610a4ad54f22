// Stand-in for UnityEngine's ScriptableObject: a data asset created with CreateInstance (gets Awake and OnEnable).
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static ScriptableObject CreateInstance(Type type) {
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			MonoBehaviour.Send(so, "Awake", null);
			MonoBehaviour.Send(so, "OnEnable", null);
			return so;
		}
		public static ScriptableObject CreateInstance(string className) {
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
				var t = a.GetType(className);
				if (t != null) return CreateInstance(t);
			}
			return null;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Empty here; in Unity it marks the object changed for the editor.
		/// </summary>
		public void SetDirty() { }
	}
}
