// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3Z): tweens only the z of a Vector3
// member to the given end value.
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Z : ABSTweenPlugin
    {
        private readonly Vector3AxisTween tween;

        public PlugVector3Z(float p_endVal)
        {
            tween = new Vector3AxisTween(p_endVal, 2);
        }

        internal override void Startup()
        {
            tween.Startup(member);
        }

        internal override void Apply(float progress, float offset, int increments)
        {
            tween.Apply(member, progress, offset, increments);
        }
    }
}
