/*
 * Keeps the AssetBundle from a finished download and unloads it when cleanup runs and no subclass
 * reports data in use.
 */
using UnityEngine;

public class TallenorAssetBundleRefData : TallenorAssetRefData
{
    protected AssetBundle mAssetBundle;

    public TallenorAssetBundleRefData(string pUrl, int pVersion)
        : base(pUrl, pVersion)
    {
        mAssetBundle = null;
    }

    protected override void ObtainDatasFromWWW(WWW pWWW)
    {
        base.ObtainDatasFromWWW(pWWW);

        mAssetBundle = pWWW.assetBundle;
    }

    protected override void CleanUnusedDatas()
    {
        if (!HasUsingDatas
            && mAssetBundle != null)
        {
            // Unload(true) also destroys objects loaded from the bundle, so it runs only once
            // HasUsingDatas is false.
            mAssetBundle.Unload(true);
            mAssetBundle = null;
        }

        base.CleanUnusedDatas();
    }
}
