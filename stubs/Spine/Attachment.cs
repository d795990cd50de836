// Stands in for the Spine runtime (Spine.Attachment): the base of what a slot can show.
namespace Spine
{
    public abstract class Attachment
    {
        internal Attachment()
        {
        }

        internal static void ToWorld(Bone bone, float[] local, float[] worldVertices)
        {
            int n = local.Length < worldVertices.Length ? local.Length : worldVertices.Length;
            for (int i = 0; i + 1 < n; i += 2)
            {
                bone.Transform(local[i], local[i + 1], worldVertices, i);
            }
        }
    }
}
