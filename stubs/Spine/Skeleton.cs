// Stands in for the Spine runtime (Spine.Skeleton): one posed instance of a skeleton's data: its
// slots, its tint (R, G, B) and its skin.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly List<Slot> slots = new List<Slot>();
        internal string skinName;

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        internal SkeletonData Data { get { return data; } }

        public List<Slot> Slots { get { return slots; } }

        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
    }
}
