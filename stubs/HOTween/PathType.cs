// Stands in for HOTween (Holoville.HOTween.PathType): how a path plug-in joins its points
// (Curved: a smooth Catmull-Rom curve through every point).
namespace Holoville.HOTween
{
    public enum PathType
    {
        Curved
    }
}
