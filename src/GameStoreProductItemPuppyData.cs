/*
 * Store content for puppies: it is obtained when GameData's isPuppyObtained returns true, and
 * granting it unlocks all puppies.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemPuppyData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemPuppyData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.isPuppyObtained();
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.UnlockAllPuppy();
    }
}
