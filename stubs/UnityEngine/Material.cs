// Stand-in for UnityEngine's Material: a shader and the named colours, floats and textures set on it.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		[System.NonSerialized] Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; mainTextureScale = Vector2.one; name = (object)shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; m_Props = new Dictionary<string, object>(source.m_Props); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		/// <summary>
		/// True only once the property has been set on this material, unlike Unity, where
		/// HasProperty reports whether the shader declares the property, whether it has been set or
		/// not.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color value) { m_Props[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
		public void SetTexture(string propertyName, Texture value) { m_Props[propertyName] = value; }
		public Texture GetTexture(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) ? v as Texture : null; }
	}
}
