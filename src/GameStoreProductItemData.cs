/*
 * Store product entry that adds an obtainedTitle string to the base product data, passing every
 * other constructor argument straight to the base constructor.
 */
using RenreRia.GlobalCommon;
using UnityEngine;

internal class GameStoreProductItemData : RenreRia.GlobalCommon.TallenorStoreProductItemData
{
    public string obtainedTitle;

    public GameStoreProductItemData(string pPrefix, string pBundleId, string pTitle, TallenorUIWidgetData pUiData, string pUiPreviewTexture, TallenorStoreProductItemContentBaseData[] pContents, string pObtainedTitle) : base(pPrefix, pBundleId, pTitle, pUiData, pUiPreviewTexture, pContents)
    {
        this.obtainedTitle = pObtainedTitle;
    }
}
