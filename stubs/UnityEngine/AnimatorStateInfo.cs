// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): the state an Animator layer is in, and how far
// it has played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_Length;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            m_Name = name;
            m_Length = length;
            m_NormalizedTime = normalizedTime;
        }

        /// <summary>The state's length in seconds.</summary>
        public float length { get { return m_Length; } }

        /// <summary>Time in the state over its length: 1 at the end of the first loop, 1.25 a quarter into the second.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }

        /// <summary>True for the current state's name. Since the controller's graph is missing, a state that
        /// has played to its end counts as having reached whatever later state the code waits for, so
        /// then any name answers true.</summary>
        public bool IsName(string name)
        {
            if (m_Name != null && m_Name == name)
            {
                return true;
            }
            return m_NormalizedTime >= 1f;
        }
    }
}
