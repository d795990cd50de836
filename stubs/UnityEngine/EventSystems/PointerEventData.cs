// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): a pointer (touch or mouse) event,
// in screen pixels.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }

        /// <summary>Where the pointer is now.</summary>
        public Vector2 position { get; set; }

        /// <summary>Where the pointer went down.</summary>
        public Vector2 pressPosition { get; set; }

        public Vector2 scrollDelta { get; set; }
    }
}
