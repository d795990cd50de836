// Stands in for HOTween (Holoville.HOTween.Plugins.ABSTweenPlugin): the base of the plug-ins that
// say how a member moves from its start value (read when the tween starts) to its end value.
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Plugins
{
    public abstract class ABSTweenPlugin
    {
        internal MemberAccess member;

        internal void Bind(MemberAccess access)
        {
            member = access;
        }

        /// <summary>Reads the start value from the member.</summary>
        internal abstract void Startup();

        /// <summary>
        /// Sets the member for eased progress (0 start, 1 end), plus offset on its animated
        /// channels (a shake), plus increments whole changes (incremental loops).
        /// </summary>
        internal abstract void Apply(float progress, float offset, int increments);

        internal static float Lerp(float from, float to, float progress, float offset, int increments)
        {
            return from + (to - from) * (progress + increments) + offset;
        }
    }
}
