// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3Y): tweens only the y of a Vector3
// member to the given end value.
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Y : ABSTweenPlugin
    {
        private readonly Vector3AxisTween tween;

        public PlugVector3Y(float p_endVal)
        {
            tween = new Vector3AxisTween(p_endVal, 1);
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
