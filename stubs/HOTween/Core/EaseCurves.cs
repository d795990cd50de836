// Stands in for HOTween: the easing functions, mapping elapsed 0..1 to progress (0 at the start,
// 1 at the end; EaseInBack dips below 0 first).
using System;

namespace Holoville.HOTween.Core
{
    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(EaseType ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return t * (2f - t);
                case EaseType.EaseOutCirc:
                    return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case EaseType.EaseInBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                default:
                    return t;
            }
        }
    }
}
