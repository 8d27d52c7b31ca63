// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public void Release() { }
    }
}
