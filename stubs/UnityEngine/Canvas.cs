// Stand-in for UnityEngine.Canvas (Unity engine): the root of a UI; keeps its sorting settings.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }
}
