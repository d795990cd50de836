// Stands in for HOTween (Holoville.HOTween.Plugins.PlugVector3Y): tweens only the y of a Vector3
// member to the given end value.
namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Y : PlugVector3Axis
    {
        public PlugVector3Y(float p_endVal) : base(p_endVal, 1) { }
    }
}
