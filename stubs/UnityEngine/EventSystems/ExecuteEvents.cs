// Stand-in for UnityEngine.EventSystems.ExecuteEvents (Unity engine): sends a UI event to the handlers on one
// GameObject.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<ISubmitHandler> s_SubmitHandler = delegate(ISubmitHandler handler, BaseEventData eventData)
        {
            handler.OnSubmit(eventData);
        };

        public static EventFunction<ISubmitHandler> submitHandler
        {
            get { return s_SubmitHandler; }
        }

        /// <summary>Calls the function on each component of the target that implements T and is active and
        /// enabled; true when there was one. An exception in a handler is logged and the others still run.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            List<T> handlers = new List<T>();
            foreach (Component c in target.components.ToArray())
            {
                if (c.isDestroyed || !(c is T))
                {
                    continue;
                }
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add((T)(object)c);
            }
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }
    }
}
