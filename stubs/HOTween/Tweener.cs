// Stands in for HOTween (Holoville.HOTween.Tweener): one tween of one target's fields or
// properties, set by reflection. Start values are read when the tween first renders; at each time
// position every property is set to the eased value between start and end. A shake tween (made by
// HOTween.Shake) adds a fading oscillation (amplitude, period in seconds) around that value.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly List<ABSTweenPlugin> plugins = new List<ABSTweenPlugin>();
        private bool started;
        private EaseType ease;
        private bool shake;
        private float shakeAmplitude;
        private float shakePeriod;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration > 0f ? duration : 0f;
            ease = parms.easeType;
            paused = parms.paused;
            onComplete = parms.onComplete;
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                MemberAccess access;
                try
                {
                    access = new MemberAccess(target, prop.Key);
                }
                catch (ArgumentException e)
                {
                    // As HOTween does, a member that isn't there is reported and left out.
                    UnityEngine.Debug.LogWarning(e.Message);
                    continue;
                }
                ABSTweenPlugin plugin = prop.Value as ABSTweenPlugin;
                if (plugin == null)
                {
                    plugin = new PlugValue(prop.Value);
                }
                plugin.Bind(access);
                plugins.Add(plugin);
            }
        }

        public EaseType easeType
        {
            get { return ease; }
            set { ease = value; }
        }

        internal void SetShake(float amplitude, float period)
        {
            shake = true;
            shakeAmplitude = amplitude;
            shakePeriod = period;
        }

        internal override void Render(float loopTime, int increments)
        {
            if (target == null || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
            {
                // The target was destroyed: the tween dies with it.
                Kill();
                return;
            }
            if (!started)
            {
                started = true;
                foreach (ABSTweenPlugin plugin in plugins)
                {
                    plugin.Startup();
                }
            }
            float t = duration > 0f ? loopTime / duration : 1f;
            float progress = EaseCurves.Evaluate(ease, t);
            float offset = 0f;
            if (shake && t < 1f)
            {
                float period = shakePeriod > 0f ? shakePeriod : (duration > 0f ? duration / 10f : 1f);
                offset = shakeAmplitude * (1f - t) * (float)Math.Sin(2.0 * Math.PI * loopTime / period);
            }
            foreach (ABSTweenPlugin plugin in plugins)
            {
                plugin.Apply(progress, offset, increments);
            }
        }
    }
}
