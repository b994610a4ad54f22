// Stand-in for the Valdavio package's namespace. BankWindow and WeaponPlayer import it (`using Valdavio;`) but use
// nothing from it. A namespace with no type in it is not seen from another assembly, so it holds one internal,
// unused type.
namespace Valdavio
{
	internal static class ValdavioNamespace
	{
	}
}
