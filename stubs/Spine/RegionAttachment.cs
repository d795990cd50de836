// Stands in for the Spine runtime (Spine.RegionAttachment): a textured quad, its four corners
// (x, y pairs) given in its bone's space.
namespace Spine
{
    public class RegionAttachment : Attachment
    {
        internal readonly float[] offset = new float[8];

        /// <summary>Writes the four corners in world space as x, y pairs into worldVertices.</summary>
        public void ComputeWorldVertices(Bone bone, float[] worldVertices)
        {
            ToWorld(bone, offset, worldVertices);
        }
    }
}
