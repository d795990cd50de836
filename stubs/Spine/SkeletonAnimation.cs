// Stands in for the Spine runtime for Unity (SkeletonAnimation): a SkeletonRenderer that plays
// animations. Setting AnimationName starts that animation on track 0 (looping when loop is set)
// unless it is the one already there; empty clears the track. Each Update advances the animation
// state by the engine's Time.deltaTime times timeScale.
using UnityEngine;

public class SkeletonAnimation : SkeletonRenderer
{
    /// <summary>Whether an animation started through AnimationName loops.</summary>
    public bool loop;
    public float timeScale = 1f;
    /// <summary>Set by the game for instances used inside a battle.</summary>
    public bool instanceInGameplay;

    // Built with the skeleton (see Reset), so for the same component.
    private Spine.AnimationState builtState;
    private string animationName;

    public Spine.AnimationState state
    {
        get
        {
            EnsureBuilt();
            return builtState;
        }
    }

    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            return entry != null ? entry.Animation.Name : null;
        }
        set
        {
            Spine.AnimationState s = state;
            Spine.TrackEntry entry = s.GetCurrent(0);
            string current = entry != null ? entry.Animation.Name : null;
            if (current == value || (string.IsNullOrEmpty(value) && current == null))
            {
                return;
            }
            animationName = value;
            if (string.IsNullOrEmpty(value))
            {
                s.ClearTrack(0);
            }
            else
            {
                s.SetAnimation(0, value, loop);
            }
        }
    }

    /// <summary>Rebuilds the skeleton and the animation state, restarting the current animation.</summary>
    public override void Reset()
    {
        base.Reset();
        builtState = new Spine.AnimationState(new Spine.AnimationStateData(skeleton.Data));
        if (!string.IsNullOrEmpty(animationName))
        {
            builtState.SetAnimation(0, animationName, loop);
        }
    }

    protected virtual void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}
