// Stands in for HOTween (Holoville.HOTween.Core.TweenDelegate): the callback types of tweens.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
