// Stands in for HOTween (Holoville.HOTween.EaseType): the easing curves that src/ names.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseOutCirc,
        EaseInBack
    }
}
