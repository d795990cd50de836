// Stands in for the Spine runtime (Spine.EventData): the setup of a named animation event.
namespace Spine
{
    public class EventData
    {
        private readonly string name;

        internal EventData(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
    }
}
