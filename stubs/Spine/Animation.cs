// Stands in for the Spine runtime (Spine.Animation): a named animation of a skeleton, with its
// duration in seconds and the events it fires at given times.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        private readonly string name;
        public float duration;
        internal readonly List<KeyValuePair<float, EventData>> events = new List<KeyValuePair<float, EventData>>();

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
