// Stands in for the Spine runtime (Spine.MeshAttachment): a textured mesh, its vertices (x, y
// pairs) given in its slot's bone space.
namespace Spine
{
    public class MeshAttachment : Attachment
    {
        public float[] vertices = new float[0];

        public void ComputeWorldVertices(Slot slot, float[] worldVertices)
        {
            ToWorld(slot.Bone, vertices, worldVertices);
        }
    }
}
