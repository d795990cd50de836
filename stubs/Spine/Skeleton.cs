// Stands in for the Spine runtime (Spine.Skeleton): one posed instance of a skeleton's data: its
// slots and its tint (R, G, B). Its data is missing (no exported art), so it has one slot showing a
// blank region of NoDataWidth by NoDataHeight units standing on its origin, so it has a size.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        private readonly SkeletonData data;
        private readonly List<Slot> slots = new List<Slot>();

        internal const float NoDataWidth = 100f;
        internal const float NoDataHeight = 100f;

        internal Skeleton(SkeletonData data)
        {
            this.data = data;
            RegionAttachment blank = new RegionAttachment();
            float[] corners = { -NoDataWidth / 2f, 0f, NoDataWidth / 2f, 0f, NoDataWidth / 2f, NoDataHeight, -NoDataWidth / 2f, NoDataHeight };
            corners.CopyTo(blank.offset, 0);
            Slot slot = new Slot(new Bone());
            slot.Attachment = blank;
            slots.Add(slot);
        }

        internal SkeletonData Data { get { return data; } }

        public List<Slot> Slots { get { return slots; } }

        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
    }
}
