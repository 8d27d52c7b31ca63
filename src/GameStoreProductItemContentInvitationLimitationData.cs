/*
 * Store content that counts as obtained once GameData reports the invitation times limitation
 * released; granting it releases the remaining limit and does not use the purchase flag.
 */
using System.Runtime.CompilerServices;

public class GameStoreProductItemContentInvitationLimitationData : RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemContentInvitationLimitationData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.InvitationTimesLimitationIsReleased;
    }

    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
    }
}
