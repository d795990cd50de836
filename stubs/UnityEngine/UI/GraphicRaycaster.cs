// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity engine): lets a canvas receive pointer input when
// enabled; input comes from the start's typed lines here, so only the switch is kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
