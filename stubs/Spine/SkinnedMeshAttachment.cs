// Stands in for the Spine runtime (Spine.SkinnedMeshAttachment): a mesh whose vertices follow
// bones; here posed by the slot's bone. uvs has one u, v pair per vertex.
namespace Spine
{
    public class SkinnedMeshAttachment : Attachment
    {
        public float[] uvs = new float[0];
        internal float[] vertices = new float[0];

        public void ComputeWorldVertices(Slot slot, float[] worldVertices)
        {
            ToWorld(slot.Bone, vertices, worldVertices);
        }
    }
}
