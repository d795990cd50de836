// Stands in for HOTween (Holoville.HOTween.TweenParms): the settings of a tween, chained: the
// properties to animate with their end values (or plug-ins), the ease, a start paused, and the
// completion callback.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType easeType = HOTween.DefaultEaseType;
        internal bool paused;
        internal TweenDelegate.TweenCallback onComplete;

        /// <summary>
        /// Animates the named field or property of the target to endValOrPlugin: a value of the
        /// member's type (float, int, double, Vector2, Vector3, Color, Quaternion) or a plug-in.
        /// </summary>
        public TweenParms Prop(string p_propName, object p_endValOrPlugin)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endValOrPlugin));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        /// <summary>The tween starts paused (it then moves only through GoTo/position or Play).</summary>
        public TweenParms Pause()
        {
            paused = true;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = p_function;
            return this;
        }
    }
}
