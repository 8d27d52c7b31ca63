// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public struct Rect
    {
        private float mX;
        private float mY;
        private float mWidth;
        private float mHeight;

        public Rect(float x, float y, float width, float height) { mX = x; mY = y; mWidth = width; mHeight = height; }

        public float width { get { return mWidth; } set { mWidth = value; } }
        public float height { get { return mHeight; } set { mHeight = value; } }
        /// <summary>
        /// The edges are sorted here, so negative sizes still span; in Unity, xMin is x and xMax is
        /// x + width, so Contains finds nothing then.
        /// </summary>
        public float xMin { get { return System.Math.Min(mX, mX + mWidth); } }
        public float xMax { get { return System.Math.Max(mX, mX + mWidth); } }
        public float yMin { get { return System.Math.Min(mY, mY + mHeight); } }
        public float yMax { get { return System.Math.Max(mY, mY + mHeight); } }

        // The max edges are open, as in Unity.
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight);
        }
    }
}
