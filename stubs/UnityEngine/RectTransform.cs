// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>A UI transform anchored at its parent's centre with a size (offsets around the anchored position).</summary>
    public class RectTransform : Transform
    {
        internal Vector2 mSize = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(mLocalPosition.x, mLocalPosition.y); }
            set { mLocalPosition = new Vector3(value.x, value.y, mLocalPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - mSize * 0.5f; }
            set
            {
                Vector2 max = offsetMax;
                mSize = max - value;
                anchoredPosition = (max + value) * 0.5f;
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + mSize * 0.5f; }
            set
            {
                Vector2 min = offsetMin;
                mSize = value - min;
                anchoredPosition = (min + value) * 0.5f;
            }
        }

        public Rect rect
        {
            get { return new Rect(-mSize.x * 0.5f, -mSize.y * 0.5f, mSize.x, mSize.y); }
        }
    }
}
