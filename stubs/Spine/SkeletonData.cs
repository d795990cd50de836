// Stands in for the Spine runtime (Spine.SkeletonData): the setup of a skeleton (its slots and
// animations). The skeletons here have no exported data (the art is missing), so a SkeletonData
// knows any animation name it is asked for, with a duration of 1 s and one event at its middle,
// named after the animation less a numbered suffix ("attack_01" fires "attack"), as exported
// animations key their action frame.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        /// <summary>Duration of the animations that a skeleton without data makes up.</summary>
        internal const float NoDataAnimationDuration = 1f;

        internal readonly List<Animation> animations = new List<Animation>();

        /// <summary>A skeleton without data.</summary>
        internal SkeletonData()
        {
        }

        /// <summary>The named animation, made the first time it is asked for; null for a null name.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                return null;
            }
            foreach (Animation a in animations)
            {
                if (a.Name == animationName)
                {
                    return a;
                }
            }
            Animation made = new Animation(animationName, NoDataAnimationDuration);
            made.events.Add(new KeyValuePair<float, EventData>(NoDataAnimationDuration / 2f, new EventData(ActionName(animationName))));
            animations.Add(made);
            return made;
        }

        /// <summary>"attack_01" gives "attack"; a name without a numbered suffix is kept whole.</summary>
        private static string ActionName(string animationName)
        {
            int underscore = animationName.LastIndexOf('_');
            if (underscore <= 0 || underscore == animationName.Length - 1)
            {
                return animationName;
            }
            for (int i = underscore + 1; i < animationName.Length; i++)
            {
                if (!char.IsDigit(animationName[i]))
                {
                    return animationName;
                }
            }
            return animationName.Substring(0, underscore);
        }
    }
}
