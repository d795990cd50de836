// Stand-in for UnityEngine.Animator (Unity engine): the state machine player. The controller's graph (art)
// is not here, so it plays one state at a time, each a blank 1 s clip: the first state ("Entry") starts when
// the animator is first read or told something, CrossFade starts the named state, SetTrigger starts a state named after the
// trigger. Game time drives the state's normalizedTime. SetBool does nothing (no graph reads parameters).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal const string EntryState = "Entry";

        private readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_State = EntryState;
        // Game time when the state started; below zero until the first state's clock is first read.
        private float m_StateStart = -1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name)
        {
            EnterState(name);
        }

        public void SetBool(string name, bool value)
        {
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            EnterState(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = AnimationClip.BlankLength;
            if (m_StateStart < 0f)
            {
                m_StateStart = Time.time;
            }
            return new AnimatorStateInfo(m_State, length, (Time.time - m_StateStart) / length);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip;
            if (!m_Clips.TryGetValue(m_State, out clip))
            {
                clip = new AnimationClip();
                clip.name = m_State;
                m_Clips[m_State] = clip;
            }
            return new AnimatorClipInfo[] { new AnimatorClipInfo(clip) };
        }

        private void EnterState(string name)
        {
            m_State = name;
            m_StateStart = Time.time;
        }
    }
}
