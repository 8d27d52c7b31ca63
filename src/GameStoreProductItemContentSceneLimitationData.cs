/*
 * Store content that unlocks entry to a set of scenes through GameData.
 */
using System.Runtime.CompilerServices;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;

using UnityEngine;

public class GameStoreProductItemContentSceneLimitationData : TallenorStoreProductItemContentBaseData
{
    private GameSceneId[] mSceneIds;

    public GameStoreProductItemContentSceneLimitationData(params GameSceneId[] sceneIds)
    {
        this.mSceneIds = sceneIds;
    }

    /// <summary>
    /// Every listed scene must be released for entry; the loop returns false at the first scene
    /// that is not. A null or empty array counts as obtained.
    /// </summary>
    public override bool IsObtained()
    {
        if (this.mSceneIds != null)
        {
            GameSceneId[] array = this.mSceneIds;
            for (int i = 0; i < array.Length; i++)
            {
                GameSceneId scene = array[i];
                if (!GameData.SharedData.IsSceneReleasedAllowEnter(scene))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// All scenes are released in one call with true as the second argument, whatever
    /// pIsPurchasedNew is.
    /// </summary>
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ReleaseSceneAllowEnter(this.mSceneIds, true);
    }
}
