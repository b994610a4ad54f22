// Stand-in for UnityEngine's Shader: a name; Shader.Find gives the one shader of each name.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			Shader s;
			if (!s_Found.TryGetValue(name, out s)) s_Found[name] = s = new Shader { name = name };
			return s;
		}
	}
}
