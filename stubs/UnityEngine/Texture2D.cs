// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Real pixel storage, rows bottom to top as in Unity; nothing is rendered, so ReadPixels
    // reads a black screen.
    public class Texture2D : Texture
    {
        private Color[] mPixels;
        private TextureFormat mFormat;

        // A blank placeholder (clear pixels), for art nobody registered.
        internal Texture2D() : this(PlaceholderSize, PlaceholderSize, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            mWidth = width;
            mHeight = height;
            mFormat = textureFormat;
            mPixels = new Color[width * height];
            if (!HasAlpha)
            {
                for (int i = 0; i < mPixels.Length; i++) mPixels[i] = new Color(0f, 0f, 0f, 1f);
            }
        }

        private bool HasAlpha { get { return mFormat != TextureFormat.RGB24; } }

        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y)
        {
            if (mPixels.Length == 0) return Color.clear;
            // Unlike Unity, which clamps or repeats out-of-range coordinates according to
            // wrapMode, this stub always clamps and ignores wrapMode.
            x = Mathf.Clamp(x, 0, mWidth - 1);
            y = Mathf.Clamp(y, 0, mHeight - 1);
            return mPixels[y * mWidth + x];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                System.Array.Copy(mPixels, (y + j) * mWidth + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new System.ArgumentException("SetPixels: array is too small for the block");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    Color c = colors[j * blockWidth + i];
                    if (!HasAlpha) c.a = 1f;
                    mPixels[(y + j) * mWidth + x + i] = c;
                }
            }
        }

        /// <summary>
        /// Does nothing here, where Unity's Apply uploads the pixels to the GPU; the pixels read
        /// back are already the stored ones.
        /// </summary>
        public void Apply() { }

        // Reads from the active render target; nothing is drawn, so the pixels read are black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int px = destX + i, py = destY + j;
                    if (px >= 0 && px < mWidth && py >= 0 && py < mHeight)
                    {
                        mPixels[py * mWidth + px] = new Color(0f, 0f, 0f, 1f);
                    }
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            return PngEncoder.Encode(mWidth, mHeight, mPixels);
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > mWidth || y + blockHeight > mHeight)
            {
                throw new System.ArgumentException("Texture2D: block (" + x + ", " + y + ", " + blockWidth + ", " + blockHeight + ") is out of the " + mWidth + "x" + mHeight + " texture");
            }
        }
    }
}
