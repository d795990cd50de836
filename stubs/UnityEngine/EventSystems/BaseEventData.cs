// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): the data of a UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public EventSystem currentEventSystem
        {
            get { return m_EventSystem; }
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }
}
