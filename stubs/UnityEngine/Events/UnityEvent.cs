// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a list of runtime listeners called in the order
// they were added. (Listeners wired in the missing scenes are not here.)
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        /// <summary>How many listeners are added.</summary>
        public int listenerCount { get { return m_Listeners.Count; } }

        /// <summary>Calls every listener; a listener added or removed meanwhile counts from the next call.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}
