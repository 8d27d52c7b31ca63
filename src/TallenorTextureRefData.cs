/*
 * Adds reference counting for a downloaded texture on top of TallenorAssetRefData. The texture
 * from the WWW is wrapped when data arrives, and each UseTexture call should be paired with
 * UnuseTexture. The base class uses HasUsingDatas and CleanUnusedDatas to decide what may be
 * freed, and the wrapper is dropped only once it has no references.
 */
using RenreRia.GlobalCommon;
using UnityEngine;

/// <summary>
/// 采用引用计数管理资源版CocoResRefData版的图片资源..
/// </summary>
public class TallenorTextureRefData: TallenorAssetRefData
{

    /// <summary>
    /// 引用计数对象.
    /// </summary>
    protected TallenorRCObject<Texture2D> mRCTexture;

    /// <summary>
    /// 目标纹理引用.
    /// </summary>
    public Texture2D targetTexture;

    public TallenorTextureRefData(string pUrl, int pVersion)
        :base(pUrl,  pVersion)
    {
        mRCTexture = null;
    }

    protected override void ObtainDatasFromWWW(WWW pWWW)
    {
        base.ObtainDatasFromWWW(pWWW);
        mRCTexture = new TallenorRCObject<Texture2D>(pWWW.texture);
    }

    protected override bool HasUsingDatas
    {
        get
        {
            // The entry counts as in use while the texture has outstanding references or the base
            // data is in use.
            return (mRCTexture != null && mRCTexture.hasReferences) || base.HasUsingDatas;
        }
    }

    protected override void CleanUnusedDatas()
    {
        // The wrapper is released only when it has no references; one still in use survives
        // cleanup.
        if (mRCTexture != null && !mRCTexture.hasReferences )
        {
            mRCTexture = null;
        }
        base.CleanUnusedDatas();
    }

    public Texture2D UseTexture()
    {
        // With no wrapper, the result is whatever was put in targetTexture, with no reference
        // counted, so the matching UnuseTexture then does nothing.
        if (mRCTexture == null)
        {
            return targetTexture;
        }

        mRCTexture.Reference();
        return mRCTexture.ObjectEnerty;
    }

    public void UnuseTexture()
    {
        if(mRCTexture == null){return;}
        mRCTexture.Unreference();
    }
}
