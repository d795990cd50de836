// Stands in for the Spine runtime (Spine.Bone): a bone's world transform (2x2 matrix a b / c d and
// translation), identity until posed.
namespace Spine
{
    public class Bone
    {
        internal float a = 1f, b, c, d = 1f, worldX, worldY;

        internal void Transform(float x, float y, float[] output, int index)
        {
            output[index] = a * x + b * y + worldX;
            output[index + 1] = c * x + d * y + worldY;
        }
    }
}
