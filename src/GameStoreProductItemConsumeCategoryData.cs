/*
 * Store content that counts as obtained once GameData reports the all-counts consume limitation
 * released; granting it releases all remaining count limits, and the purchase flag is not used.
 */
using System.Runtime.CompilerServices;

public class GameStoreProductItemConsumeCategoryData : RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemConsumeCategoryData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.ConsumeAllCountsLimitationIsReleased();
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ConsumeReleaseAllRemainingCountsLimitation();
    }
}
