// Stands in for the Spine runtime (Spine.Skeleton): one posed instance of a skeleton's data: its
// slots, its tint (R, G, B) and its skin. A skeleton without data (missing art) has one slot showing a
// blank region of NoDataWidth by NoDataHeight units standing on its origin, so it has a size.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly List<Slot> slots = new List<Slot>();
        internal string skinName;

        internal const float NoDataWidth = 100f;
        internal const float NoDataHeight = 100f;

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
            if (!data.hasData)
            {
                RegionAttachment blank = new RegionAttachment();
                float[] corners = { -NoDataWidth / 2f, 0f, NoDataWidth / 2f, 0f, NoDataWidth / 2f, NoDataHeight, -NoDataWidth / 2f, NoDataHeight };
                corners.CopyTo(blank.offset, 0);
                Slot slot = new Slot(new Bone());
                slot.Attachment = blank;
                slots.Add(slot);
            }
        }

        internal SkeletonData Data { get { return data; } }

        public List<Slot> Slots { get { return slots; } }

        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
    }
}
