// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3Z): tweens only the z of a Vector3
// member to the given end value.
namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Z : PlugVector3Axis
    {
        public PlugVector3Z(float p_endVal) : base(p_endVal, 2) { }
    }
}
