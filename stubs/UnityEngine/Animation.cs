// Stand-in for UnityEngine.Animation (Unity engine): the legacy animation component. It keeps the clips
// added by name; Play starts one, and a state plays for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private AnimationState m_Current;
        private float m_StartTime;

        /// <summary>The added state of that name, or null.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return name != null && m_States.TryGetValue(name, out state) ? state : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
            {
                Debug.LogError("Animation.AddClip: the clip and its name must not be null.");
                return;
            }
            m_States[newName] = new AnimationState(newName, clip);
        }

        /// <summary>Starts the named state; false (with an error, as Unity logs) when no clip was added under that name.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogError("The AnimationClip '" + animation + "' used by the Animation component '" + name + "' could not be found.");
                return false;
            }
            m_Current = state;
            m_StartTime = Time.time;
            return true;
        }

        /// <summary>True while the last state started is within its clip's length.</summary>
        public bool isPlaying
        {
            get { return m_Current != null && Time.time - m_StartTime < m_Current.length; }
        }
    }
}
