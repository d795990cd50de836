// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): a list of runtime listeners taking one
// argument, called in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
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
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
