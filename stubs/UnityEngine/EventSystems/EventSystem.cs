// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the UI input hub. Only its presence
// matters here: current is the first one enabled that is still enabled. (The start feeds input to the game
// through its typed lines, not through an event system.)
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>The enabled EventSystem, or null when none is.</summary>
        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                if (value == null)
                {
                    return;
                }
                s_Systems.Remove(value);
                s_Systems.Insert(0, value);
            }
        }

        /// <summary>Forgets every EventSystem (a new game).</summary>
        internal static void ResetState()
        {
            s_Systems = new List<EventSystem>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }
    }
}
