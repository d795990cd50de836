// Stands in for the Spine runtime (Spine.Event): an event fired by a playing animation.
namespace Spine
{
    public class Event
    {
        private readonly EventData data;

        internal Event(EventData data)
        {
            this.data = data;
        }

        public EventData Data { get { return data; } }
    }
}
