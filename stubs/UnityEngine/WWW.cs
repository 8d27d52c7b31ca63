// Stand-in for Unity engine: only the members this game calls.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // No network: file:// URLs and plain local paths are read from disk at once; any other
    // URL is never called and gives the error "no network".
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private byte[] mBytes;
        private string mError;
        private string mPath;

        public WWW(string url)
        {
            this.url = url;
            if (url == null)
            {
                mError = "no url";
                return;
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                mPath = Uri.UnescapeDataString(url.Substring("file://".Length));
            }
            else if (url.Contains("://") || url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                mError = "no network";
                return;
            }
            else
            {
                mPath = url;
            }
            try
            {
                mBytes = File.ReadAllBytes(mPath);
            }
            catch (Exception e)
            {
                mError = "cannot read " + mPath + ": " + e.Message;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity, which keeps downloaded
        /// bundles in a cache keyed by URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return mError; } }
        public override bool keepWaiting { get { return false; } }

        public string text
        {
            get
            {
                if (mBytes == null) return "";
                string s = Encoding.UTF8.GetString(mBytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // Not decoded: a blank texture, of the image's size when it is a PNG.
        public Texture2D texture
        {
            get
            {
                if (mBytes == null) return null;
                int w = 8, h = 8;
                if (mBytes.Length >= 24 && mBytes[0] == 0x89 && mBytes[1] == 0x50 && mBytes[2] == 0x4E && mBytes[3] == 0x47)
                {
                    w = (mBytes[16] << 24) | (mBytes[17] << 16) | (mBytes[18] << 8) | mBytes[19];
                    h = (mBytes[20] << 24) | (mBytes[21] << 16) | (mBytes[22] << 8) | mBytes[23];
                }
                Texture2D tex = new Texture2D(w, h);
                tex.name = Path.GetFileNameWithoutExtension(mPath);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get { return mBytes == null ? null : new AssetBundle(Path.GetFileName(mPath)); }
        }

        /// <summary>
        /// Does nothing here, where Unity's Dispose aborts the request and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
