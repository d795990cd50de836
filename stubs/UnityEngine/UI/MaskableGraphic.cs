// Stand-in for UnityEngine.UI.MaskableGraphic (Unity engine): a graphic that masks can clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
