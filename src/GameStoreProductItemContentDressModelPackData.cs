/*
 * Store content covering a set of dress model pack IDs, checked and unlocked through
 * TallenorDressAssetManager.SharedManager.
 */
using System.Runtime.CompilerServices;
using RenreRia.DressOrganization;

public class GameStoreProductItemContentDressModelPackData : RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData
{
    private string[] mModelPacks;

    public GameStoreProductItemContentDressModelPackData(params string[] pModelPacks)
    {
        this.mModelPacks = pModelPacks;
    }

    /// <summary>
    /// Obtained only when no listed pack is locked; the loop returns false at the first locked one.
    /// A null or empty list counts as obtained.
    /// </summary>
    public override bool IsObtained()
    {
        if (this.mModelPacks != null)
        {
            TallenorDressAssetManager sharedManager = TallenorDressAssetManager.SharedManager;
            string[] modelPacks = this.mModelPacks;
            for (int i = 0; i < modelPacks.Length; i++)
            {
                string pModelPackId = modelPacks[i];
                if (sharedManager.DressModelPackIsLocked(pModelPackId))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Passes the whole pack array and the purchase flag to the asset manager in one call.
    /// </summary>
    public override void Obtain(bool pIsPurchasedNew)
    {
        TallenorDressAssetManager.SharedManager.UnlockDressModelPack(this.mModelPacks, pIsPurchasedNew);
    }
}
