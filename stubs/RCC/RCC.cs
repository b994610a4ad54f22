// Stand-in for the RCC package's namespace. IndicatorsMoneyWindow imports it (`using RCC;`) but uses nothing from
// it. A namespace with no type in it is not seen from another assembly, so it holds one internal, unused type.
namespace RCC
{
	internal static class RccNamespace
	{
	}
}
