// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3X): tweens only the x of a Vector3
// member to the given end value.
namespace Holoville.HOTween.Plugins
{
    public class PlugVector3X : PlugVector3Axis
    {
        public PlugVector3X(float p_endVal) : base(p_endVal, 0) { }
    }
}
