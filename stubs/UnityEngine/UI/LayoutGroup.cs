// Stand-in for UnityEngine.UI.LayoutGroup (Unity engine): the base of the layout components; no layout is
// computed here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
