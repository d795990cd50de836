// Stands in for HOTween's single-axis Vector3 plug-ins: the shared work of PlugVector3X/Y/Z, which
// move one component (axis 0, 1, 2) of a Vector3 member and leave the other two as they are.
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class Vector3AxisTween
    {
        private readonly float endValue;
        private readonly int axis;
        private float startValue;

        internal Vector3AxisTween(float endValue, int axis)
        {
            this.endValue = endValue;
            this.axis = axis;
        }

        internal void Startup(MemberAccess member)
        {
            Vector3 v = (Vector3)member.Get();
            startValue = axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        internal void Apply(MemberAccess member, float progress, float offset, int increments)
        {
            Vector3 v = (Vector3)member.Get();
            float value = ABSTweenPlugin.Lerp(startValue, endValue, progress, offset, increments);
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
