// Stand-in for HOTween's manager (Holoville.HOTween.HOTween). The scripts only call Init and make no tween, so
// there is nothing to drive and nothing for Init to set up.
namespace Holoville.HOTween
{
	public static class HOTween
	{
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
		}
	}
}
