// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    // Nothing is drawn: a texture is its size and settings. Art nobody registered is a blank
    // placeholder made through the parameterless constructor.
    public class Texture : Object
    {
        internal const int PlaceholderSize = 2;

        protected int mWidth;
        protected int mHeight;

        protected internal Texture() { mWidth = PlaceholderSize; mHeight = PlaceholderSize; }

        public virtual int width { get { return mWidth; } }
        public virtual int height { get { return mHeight; } }
        public int anisoLevel { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; }
    }
}
