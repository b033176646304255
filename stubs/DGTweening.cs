// Stand-in for the DG.Tweening (DOTween) namespace, which the scripts name and call nothing in.
namespace DG.Tweening
{
	static class Unused { }
}
