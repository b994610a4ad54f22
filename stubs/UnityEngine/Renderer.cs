// Stand-in for UnityEngine's Renderer, MeshRenderer and SkinnedMeshRenderer: draws nothing. It holds its materials
// (material gives this renderer's own copy of sharedMaterial, made on first use, as in Unity) and counts as visible
// while enabled on an active object.
namespace UnityEngine {
	public class Renderer : Component {
		[System.NonSerialized] bool m_Instanced;
		Material m_Shared;
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && !m_Destroyed && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }
		public Material material {
			get {
				if (!m_Instanced) { m_Shared = (object)m_Shared == null ? new Material((Shader)null) : new Material(m_Shared); m_Instanced = true; }
				return m_Shared;
			}
			set { m_Shared = value; m_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh { get; set; }
	}
}
