// Stand-in for UnityEngine.AnimationClip (Unity engine): a clip asset. The art is not here, so every clip
// is blank and lasts 1 second.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>The length of a blank clip, in seconds.</summary>
        internal const float BlankLength = 1f;

        public AnimationClip()
        {
        }

        public float length
        {
            get { return BlankLength; }
        }
    }
}
