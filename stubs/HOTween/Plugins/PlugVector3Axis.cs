// Stands in for HOTween's single-axis Vector3 plug-ins: the shared base of PlugVector3X/Y/Z, which
// move one component (axis 0, 1, 2) of a Vector3 member to the end value and leave the other two
// as they are.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public abstract class PlugVector3Axis : ABSTweenPlugin
    {
        private readonly float endValue;
        private readonly int axis;
        private float startValue;

        internal PlugVector3Axis(float endValue, int axis)
        {
            this.endValue = endValue;
            this.axis = axis;
        }

        internal override void Startup()
        {
            Vector3 v = (Vector3)member.Get();
            startValue = axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        internal override void Apply(float progress, float offset, int increments)
        {
            Vector3 v = (Vector3)member.Get();
            float value = Lerp(startValue, endValue, progress, offset, increments);
            switch (axis)
            {
                case 0: v.x = value; break;
                case 1: v.y = value; break;
                default: v.z = value; break;
            }
            member.Set(v);
        }
    }
}
