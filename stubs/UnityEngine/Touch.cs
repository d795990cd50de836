// Stand-in for UnityEngine.Touch (Unity engine): one finger on the screen, as set by the start.
namespace UnityEngine
{
    public struct Touch
    {
        private Vector2 positionValue;
        private Vector2 deltaPositionValue;

        public Vector2 position
        {
            get { return positionValue; }
            set { positionValue = value; }
        }

        public Vector2 deltaPosition
        {
            get { return deltaPositionValue; }
            set { deltaPositionValue = value; }
        }
    }
}
