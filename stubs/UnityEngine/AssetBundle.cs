// Stand-in for Unity engine: only the members this game calls.
using System.IO;

namespace UnityEngine
{
    // A bundle named after its file. It holds the asset the host registered with Resources
    // under the bundle's name (with or without the extension), if any, as its main asset.
    public class AssetBundle : Object
    {
        private Object mMainAsset;
        private string mMainAssetName;

        internal AssetBundle() { }

        internal AssetBundle(string fileName)
        {
            name = fileName;
            mMainAssetName = fileName;
            mMainAsset = FindRegistered(fileName);
            if (mMainAsset == null)
            {
                mMainAssetName = Path.GetFileNameWithoutExtension(fileName);
                mMainAsset = FindRegistered(mMainAssetName);
            }
        }

        public Object mainAsset { get { return mMainAsset; } }

        public string[] GetAllAssetNames()
        {
            return mMainAsset != null ? new string[] { mMainAssetName } : new string[0];
        }

        public Object LoadAsset(string name)
        {
            return FindRegistered(name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            mMainAsset = null;
        }

        // Resources.Load with no type gives only what the host registered (no placeholder).
        private static Object FindRegistered(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Resources.Load(name);
        }
    }
}
