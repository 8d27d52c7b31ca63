/*
 * Store content for removing ads: it is obtained when GameData reports ads removed, and granting
 * it calls GameData's RemoveAds.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentRemoveAdsData : TallenorStoreProductItemContentBaseData
{

    public GameStoreProductItemContentRemoveAdsData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.AdsIsRemoved;
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.RemoveAds();
    }
}
