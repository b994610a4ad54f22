// Stand-in for the CartoonFX effects package's namespace. StatisticsWindow imports it (`using CartoonFX;`) but
// uses nothing from it. A namespace with no type in it is not seen from another assembly, so it holds one
// internal, unused type.
namespace CartoonFX
{
	internal static class CartoonFXNamespace
	{
	}
}
