// Stand-in for UnityEngine's LayerMask: a bit mask of layers, and the built-in layer names.
using System;

namespace UnityEngine {
	[Serializable]
	public struct LayerMask {
		int m_Mask;
		/// <summary>
		/// Only the built-in layer names are known here, so a layer named in the project's settings
		/// gives -1, unlike Unity, which also knows those names.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] ?? "" : ""; }
		public static int GetMask(params string[] layerNames) {
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}
