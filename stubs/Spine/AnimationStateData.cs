// Stands in for the Spine runtime (Spine.AnimationStateData): the skeleton data an animation state
// plays animations from.
namespace Spine
{
    public class AnimationStateData
    {
        public readonly SkeletonData skeletonData;

        internal AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }
    }
}
