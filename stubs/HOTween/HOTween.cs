// Stands in for HOTween (Holoville.HOTween.HOTween): makes tweens and keeps the running ones. They
// are advanced once a frame, by the engine's Time.deltaTime, from a hidden MonoBehaviour on a
// DontDestroyOnLoad GameObject that the first tween creates (HOTweenDriver).
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        internal const EaseType DefaultEaseType = EaseType.EaseOutQuad;

        private static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
        private static HOTweenDriver driver;

        /// <summary>Tweens the target's members as the parameters say, starting now (unless paused).</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            Register(tweener);
            return tweener;
        }

        /// <summary>Tweens one member of the target to the end value, with the default ease.</summary>
        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
        }

        /// <summary>
        /// Shakes the members of the parameters around their end values: an oscillation of the
        /// given amplitude (in the member's units) and period (seconds) that fades to nothing by
        /// the end, where the members are left at their end values.
        /// </summary>
        public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_amplitude, float p_period)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            tweener.SetShake(p_amplitude, p_period);
            Register(tweener);
            return tweener;
        }

        internal static void Register(ABSTweenComponent tween)
        {
            if (!running.Contains(tween))
            {
                running.Add(tween);
            }
            EnsureDriver();
        }

        internal static void Unregister(ABSTweenComponent tween)
        {
            running.Remove(tween);
        }

        /// <summary>Advances every running tween; called once a frame by the driver.</summary>
        internal static void Update(float deltaTime)
        {
            ABSTweenComponent[] snapshot = running.ToArray();
            foreach (ABSTweenComponent tween in snapshot)
            {
                tween.Advance(deltaTime);
            }
            running.RemoveAll(t => t.killed);
        }

        private static void EnsureDriver()
        {
            if (driver == null)
            {
                GameObject go = new GameObject("HOTween");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenDriver>();
            }
        }
    }
}
