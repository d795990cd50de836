// Stands in for HOTween (Holoville.HOTween.LoopType): how a looping tween or sequence repeats.
// Restart (the default) starts each loop from the start values again; Incremental adds the whole
// change once more on each loop.
namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Incremental
    }
}
