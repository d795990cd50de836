// Stands in for HOTween (Holoville.HOTween.Sequence): tweens played one after another on one
// timeline. A sequence is made paused (Play starts it). Appended tweens are driven by the sequence
// only. At a time position, each tween that has begun by then is set to its own local time, in
// order, so a later tween of the same property overrides an earlier one; each reads its start
// values when it first begins.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        private readonly List<ABSTweenComponent> items = new List<ABSTweenComponent>();
        private readonly List<float> starts = new List<float>();

        public Sequence()
        {
            paused = true;
            HOTween.Register(this);
        }

        /// <summary>Adds the tween at the end of the timeline; answers the new duration.</summary>
        public float Append(Tweener p_twMember)
        {
            if (p_twMember == null || p_twMember.killed)
            {
                return duration;
            }
            HOTween.Unregister(p_twMember);
            p_twMember.parent = this;
            p_twMember.autoKillOnComplete = false;
            items.Add(p_twMember);
            starts.Add(duration);
            duration += p_twMember.fullDuration;
            return duration;
        }

        public override void Kill()
        {
            base.Kill();
            foreach (ABSTweenComponent item in items)
            {
                item.killed = true;
            }
        }

        internal override void Render(float loopTime, int increments)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (starts[i] > loopTime)
                {
                    items[i].Rewind();
                }
                else
                {
                    items[i].Goto(loopTime - starts[i], increments);
                }
            }
        }
    }
}
