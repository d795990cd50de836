// Stands in for the Spine runtime (Spine.TrackEntry): an animation playing on a track of an
// animation state, with its own clock.
namespace Spine
{
    public class TrackEntry
    {
        private readonly Animation animation;
        internal readonly int trackIndex;
        internal readonly bool loop;
        internal float time;
        internal int completedLoops;
        internal bool ended;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            this.animation = animation;
            this.loop = loop;
        }

        public Animation Animation { get { return animation; } }
    }
}
