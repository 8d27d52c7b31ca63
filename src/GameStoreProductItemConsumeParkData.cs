/*
 * Store content tied to the park toy consume limitation: it is obtained when GameData reports that
 * limitation released, and Obtain releases it whatever pIsPurchasedNew is.
 */
using System.Runtime.CompilerServices;

public class GameStoreProductItemConsumeParkData : RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemConsumeParkData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.ConsumeParkToyLimitationIsReleased();
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ConsumeReleaseParkToyLimitation();
    }
}
