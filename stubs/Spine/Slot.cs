// Stands in for the Spine runtime (Spine.Slot): a draw slot of a skeleton, on a bone, holding the
// attachment shown there (or null).
namespace Spine
{
    public class Slot
    {
        private readonly Bone bone;

        internal Slot(Bone bone)
        {
            this.bone = bone;
        }

        public Bone Bone { get { return bone; } }

        public Attachment Attachment { get; set; }
    }
}
