// Stands in for the Spine runtime: the callback types of Spine.AnimationState.
namespace Spine
{
    /// <summary>An animation fired an event.</summary>
    public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

    /// <summary>An animation on the track finished a loop (loopCount loops so far).</summary>
    public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

    /// <summary>An animation on the track ended.</summary>
    public delegate void StartEndDelegate(AnimationState state, int trackIndex);
}
