// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset. The sounds are not here, so every clip
// is blank and lasts 1 second.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal const float BlankLength = 1f;

        public AudioClip()
        {
        }

        /// <summary>The clip's length in seconds.</summary>
        public float length
        {
            get { return BlankLength; }
        }
    }
}
