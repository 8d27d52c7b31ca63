/*
 * Extracts one typed object from a downloaded asset bundle and reference-counts it.
 * ObtainDatasFromWWW takes the bundle's main asset or, when there is none, the first named asset.
 * It accepts the asset directly when it is a T; when T is a Component and the asset is a
 * GameObject, it uses GetComponent. UseAsset and UnuseAsset adjust the wrapper's count. The
 * cleanup overrides drop an unreferenced wrapper and report use to the base class, so the bundle
 * stays loaded while references remain.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class TallenorAssetBundleAssetRefData<T> : TallenorAssetBundleRefData where T : Object
{
    /// <summary>
    /// Null until a matching object is extracted, and null again after cleanup drops an
    /// unreferenced wrapper.
    /// </summary>
    protected TallenorRCObject<T> mRCAssetObject;

    public TallenorAssetBundleAssetRefData(string pUrl, int pVersion)
        : base(pUrl, pVersion)
    {
        mRCAssetObject = null;
    }

    protected override void ObtainDatasFromWWW(WWW pWWW)
    {
        base.ObtainDatasFromWWW(pWWW);

        mAssetBundle = pWWW.assetBundle;

        if (mAssetBundle == null)
        {
            Debug.LogWarning("AssetBundleAssetRefData<" + typeof(T) + ">->ObtainDatasFromWWW: can NOT got assetbundle.");
        }
        else
        {
            T obj = null;
            if (mAssetBundle.mainAsset != null)
            {
                if (mAssetBundle.mainAsset is T)
                {
                    obj = (T)mAssetBundle.mainAsset;
                }
                else if (mAssetBundle.mainAsset is GameObject && typeof(T).IsSubclassOf(typeof(Component)))
                {
                    GameObject go = (GameObject)mAssetBundle.mainAsset;
                    obj = go.GetComponent(typeof(T)) as T;
                }
                if (obj == null)
                {
                    Debug.LogWarning("AssetBundleAssetRefData<T>->ObtainDatasFromWWW: can NOT got object enerty<" + typeof(T) + "> in assetbundle (" + mAssetBundle.name + ").");
                }
                else
                {
                    mRCAssetObject = new TallenorRCObject<T>(obj);
                }
            }
            else
            {
                // Without a main asset, only the first entry from GetAllAssetNames is tried; any
                // other assets in the bundle are ignored.
                object Mobj = mAssetBundle.LoadAsset(mAssetBundle.GetAllAssetNames()[0]);
                if (Mobj is T)
                {
                    obj = (T)Mobj;
                }
                else if (Mobj is GameObject && typeof(T).IsSubclassOf(typeof(Component)))
                {
                    GameObject go = (GameObject)Mobj;
                    obj = go.GetComponent(typeof(T)) as T;
                }
                if (obj == null)
                {
                    Debug.LogWarning("AssetBundleAssetRefData<T>->ObtainDatasFromWWW: can NOT got object enerty<" + typeof(T) + "> in assetbundle (" + mAssetBundle.name + ").");
                }
                else
                {
                    mRCAssetObject = new TallenorRCObject<T>(obj);
                }
            }
        }
    }

    /// <summary>
    /// The bundle counts as in use while the wrapped object has references or a base class reports
    /// use.
    /// </summary>
    protected override bool HasUsingDatas
    {
        get
        {
            return ((mRCAssetObject != null && mRCAssetObject.hasReferences) || base.HasUsingDatas);
        }
    }

    /// <summary>
    /// The wrapper is dropped before the base call, so HasUsingDatas already excludes it when the
    /// base class decides whether to unload the bundle.
    /// </summary>
    protected override void CleanUnusedDatas()
    {
        if (mRCAssetObject != null && !mRCAssetObject.hasReferences)
        {
            mRCAssetObject = null;
        }

        base.CleanUnusedDatas();
    }

    /// <summary>
    /// Each call that returns an object increments the count and must be paired with UnuseAsset.
    /// Returns null when nothing was extracted or the wrapper was dropped.
    /// </summary>
    public T UseAsset()
    {
        if (mRCAssetObject == null)
        {
            return null;
        }
        else
        {
            mRCAssetObject.Reference();
            return mRCAssetObject.ObjectEnerty;
        }
    }

    public void UnuseAsset()
    {
        if (mRCAssetObject == null)
        {
            return;
        }
        else
        {
            mRCAssetObject.Unreference();
        }
    }
}
