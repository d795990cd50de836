// Stand-in for UnityEngine.AnimationState (Unity engine): a clip added to a legacy Animation under a name.
namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; private set; }

        public AnimationClip clip { get; private set; }

        public float length
        {
            get { return clip != null ? clip.length : AnimationClip.BlankLength; }
        }
    }
}
