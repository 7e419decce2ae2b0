// Stand-in for DOTween: the game imports DG.Tweening but uses nothing from it.
namespace DG.Tweening
{
	internal static class DOTween
	{
	}
}
