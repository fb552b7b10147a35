// Stand-in for HOTween's TweenDelegate callback types.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();

		public delegate void TweenCallbackWParms(TweenEvent callbackData);
	}
}
