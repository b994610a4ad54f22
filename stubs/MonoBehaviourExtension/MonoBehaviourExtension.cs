// Stand-in for the MonoBehaviourExtension package's namespace. TargetHUD imports it (`using MonoBehaviourExtension;`)
// but uses nothing from it: its GetComponentInParent is the engine's own. A namespace with no type in it is not
// seen from another assembly, so it holds one internal, unused type.
namespace MonoBehaviourExtension
{
	internal static class MonoBehaviourExtensionNamespace
	{
	}
}
