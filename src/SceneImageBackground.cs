using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using RenreRia.GlobalCommon;

/// <summary>
/// One backdrop tile of the photo scene: a UITexture showing the picture of the asset node it is
/// linked to. The nodes belong to the photo controller's ring of background assets (the dress
/// asset manager's background bundles, plus album pictures). Switching the node loads the new
/// picture (downloading it first when needed) on the owner's coroutines and holds one reference
/// on the picture shown, released when the tile switches again or is cleaned.
/// </summary>
public class SceneImageBackground
{
    #region Data
    private MonoBehaviour mOwner;
    private UITexture mUiBackground;
    private LinkedListNode<TallenorAssetRefData> mLinkedAssetDataNode;

    // The asset whose picture is on the tile now (one reference held on it).
    private TallenorAssetRefData mShowedAssetData;
    private bool mBackgroundIsUpdated;
    // Counts switches, so a load that finishes after a newer switch is dropped.
    private int mSwitchCount;
    #endregion

    public SceneImageBackground(MonoBehaviour pOwner, UITexture pUiBackground, LinkedListNode<TallenorAssetRefData> pAssetDataNode)
    {
        mOwner = pOwner;
        mUiBackground = pUiBackground;
        mShowedAssetData = null;
        mSwitchCount = 0;
        SwitchLinkedAssetDataNode(pAssetDataNode);
    }

    #region Getters
    public UITexture UiBackground
    {
        get { return mUiBackground; }
    }

    public LinkedListNode<TallenorAssetRefData> LinkedAssetDataNode
    {
        get { return mLinkedAssetDataNode; }
    }

    /// <summary>
    /// True once the picture of the linked node is on the tile (or there is nothing to show).
    /// </summary>
    public bool BackgroundIsUpdated
    {
        get { return mBackgroundIsUpdated; }
    }
    #endregion

    #region Methods
    public void SwitchLinkedAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
    {
        mLinkedAssetDataNode = pAssetDataNode;
        mSwitchCount++;
        mBackgroundIsUpdated = false;

        if (pAssetDataNode == null || pAssetDataNode.Value == null || mUiBackground == null)
        {
            ReleaseShowedTexture();
            if (mUiBackground != null)
            {
                mUiBackground.mainTexture = null;
            }
            mBackgroundIsUpdated = true;
            return;
        }

        mOwner.StartCoroutine(UpdateBackground(pAssetDataNode.Value, mSwitchCount));
    }

    /// <summary>
    /// Drops the picture and any load still running; the UITexture itself is the owner's.
    /// </summary>
    public void CleanBackground()
    {
        mSwitchCount++;
        ReleaseShowedTexture();
        if (mUiBackground != null)
        {
            mUiBackground.mainTexture = null;
        }
        mBackgroundIsUpdated = false;
    }

    private IEnumerator UpdateBackground(TallenorAssetRefData pAssetData, int pSwitchCount)
    {
        // Album pictures are in memory already; bundles are downloaded first (reading the
        // progress starts the download).
        if (!HasTargetTexture(pAssetData))
        {
            while (!pAssetData.IsDownloaded)
            {
                yield return new WaitForEndOfFrame();
                if (pSwitchCount != mSwitchCount)
                {
                    yield break;
                }
            }
        }

        if (pSwitchCount != mSwitchCount || mUiBackground == null)
        {
            yield break;
        }

        // The new picture is referenced before the old one is released, so a switch to the same
        // asset never lets it be cleaned in between.
        Texture texture = UseTexture(pAssetData);
        ReleaseShowedTexture();
        mShowedAssetData = pAssetData;

        mUiBackground.mainTexture = texture;
        if (texture != null)
        {
            TallenorGlobalDefs.NormalizeUITextureUVRect(mUiBackground, true);
        }
        mBackgroundIsUpdated = true;
    }

    private void ReleaseShowedTexture()
    {
        if (mShowedAssetData != null)
        {
            UnuseTexture(mShowedAssetData);
            mShowedAssetData = null;
        }
    }

    private static bool HasTargetTexture(TallenorAssetRefData pAssetData)
    {
        TallenorTextureRefData textureData = pAssetData as TallenorTextureRefData;
        return textureData != null && textureData.targetTexture != null;
    }

    private static Texture UseTexture(TallenorAssetRefData pAssetData)
    {
        if (pAssetData is TallenorTextureRefData)
        {
            return ((TallenorTextureRefData)pAssetData).UseTexture();
        }
        if (pAssetData is TallenorAssetBundleAssetRefData<Texture2D>)
        {
            return ((TallenorAssetBundleAssetRefData<Texture2D>)pAssetData).UseAsset();
        }
        return null;
    }

    private static void UnuseTexture(TallenorAssetRefData pAssetData)
    {
        if (pAssetData is TallenorTextureRefData)
        {
            ((TallenorTextureRefData)pAssetData).UnuseTexture();
        }
        else if (pAssetData is TallenorAssetBundleAssetRefData<Texture2D>)
        {
            ((TallenorAssetBundleAssetRefData<Texture2D>)pAssetData).UnuseAsset();
        }
    }
    #endregion
}
