// Stands in for the Spine runtime for Unity (SkeletonRenderer): the component that holds a
// skeleton instance and draws it. Here the skeleton data is missing (no exported art), so the
// skeleton has one blank slot (see Spine.Skeleton), no skins, and knows any animation name (see
// Spine.SkeletonData); nothing is drawn. The skeleton is built on Awake, again on Reset, and on
// first use if neither ran yet.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    /// <summary>Skin for the skeleton when it is (re)built; a skeleton without data has no skins.</summary>
    public string initialSkinName;
    /// <summary>Whether mesh attachments are drawn (and counted in bounds).</summary>
    public bool renderMeshes = true;

    private Spine.Skeleton builtSkeleton;
    // The component the skeleton was built for: a copy made by Instantiate builds its own.
    private SkeletonRenderer builtFor;

    public Spine.Skeleton skeleton
    {
        get
        {
            EnsureBuilt();
            return builtSkeleton;
        }
    }

    /// <summary>Asks for the skeleton to be drawn in grey; nothing is drawn here.</summary>
    public void FlagAsGreyscale(bool value)
    {
    }

    /// <summary>Builds the skeleton anew from its data.</summary>
    public virtual void Reset()
    {
        builtSkeleton = new Spine.Skeleton(new Spine.SkeletonData());
        builtFor = this;
    }

    protected virtual void Awake()
    {
        Reset();
    }

    internal void EnsureBuilt()
    {
        if (builtSkeleton == null || !ReferenceEquals(builtFor, this))
        {
            Reset();
        }
    }
}
