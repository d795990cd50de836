// Stand-in for UnityEngine.RectTransform (Unity engine): the Transform of a UI element, with a size.
// Anchors are taken as together, so the rect is the sizeDelta placed around the pivot.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        // Unity gives a new UI element a 100 x 100 size.
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Rect rect
        {
            get
            {
                return new Rect(-pivotValue.x * sizeDeltaValue.x, -pivotValue.y * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y);
            }
        }

        internal override void CopyValuesTo(Transform other)
        {
            base.CopyValuesTo(other);
            RectTransform rt = other as RectTransform;
            if (rt != null)
            {
                rt.sizeDeltaValue = sizeDeltaValue;
                rt.pivotValue = pivotValue;
            }
        }
    }
}
