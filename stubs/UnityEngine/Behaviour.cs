// Stand-in for UnityEngine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine {
	public class Behaviour : Component {
		internal bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				var mb = this as MonoBehaviour;
				if ((object)mb != null) MonoBehaviour.Refresh(mb);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
