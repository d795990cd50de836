// Stands in for the Spine runtime (Spine.SkeletonData): the setup of a skeleton (its slots and
// animations). The skeletons here have no exported data (the art is missing), so a SkeletonData
// made without animations knows any animation name it is asked for, with a duration of 1 s and no
// events; one given animations knows only those.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        /// <summary>Duration of the animations that a skeleton without data makes up.</summary>
        internal const float NoDataAnimationDuration = 1f;

        internal readonly List<Animation> animations = new List<Animation>();
        internal readonly bool hasData;

        /// <summary>A skeleton without data.</summary>
        internal SkeletonData()
        {
        }

        internal SkeletonData(IEnumerable<Animation> animations)
        {
            this.animations.AddRange(animations);
            hasData = true;
        }

        /// <summary>The named animation, or null when the data has none of that name.</summary>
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
            if (hasData)
            {
                return null;
            }
            Animation made = new Animation(animationName, NoDataAnimationDuration);
            animations.Add(made);
            return made;
        }
    }
}
