// Stand-in for UnityEngine.ResourceRequest (Unity engine): the result of Resources.LoadAsync.
namespace UnityEngine
{
    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        internal ResourceRequest()
        {
        }

        public Object asset
        {
            get { return done ? loaded : null; }
        }
    }
}
