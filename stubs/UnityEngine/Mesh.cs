// Stand-in for UnityEngine's Mesh: a named asset with no geometry.
namespace UnityEngine {
	public sealed class Mesh : Object { }
}
