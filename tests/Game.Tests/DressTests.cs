using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

/// <summary>The dress core through the real classes, on the puppy of the Main scene.</summary>
public class DressTests
{
    static readonly string[] DressupCategories = { "suit", "glass", "dress", "choker", "ornaments", "headgear", "shoes", "outfits" };

    /// <summary>The puppy wears the basic dress; picking puppy 3 then dresses that puppy's base
    /// dress as GameUISelectFaceButton.ChangePuppy does.</summary>
    [Fact]
    public void PuppyBaseDressIsPreparedAndDressed()
    {
        TallenorDressController controller = StartWithBasicDress();
        Assert.True(controller.StyleItemIsDressed("body_001"));

        controller.PrepareDesignStyleItems(GameData.SharedData.PuppyBaseDress[GamePuppyId.PuppyId_Puppy3]);
        controller.ResetStyleItemDatas();
        Assert.True(MainScene.StepUntil(() => controller.AllWillAddedStyleItemsIsReady, 60));
        controller.UpdateStyleItems(false, false, true);

        foreach (string item in new[] { "body_003", "ear_003", "tail_003" })
        {
            Assert.True(controller.StyleItemIsDressed(item), item);
        }
        Assert.False(controller.StyleItemIsDressed("body_001"));
        Assert.Equal(3, MainScene.Puppy.GetComponentsInChildren<SkinnedMeshRenderer>(true).Length);
        Assert.Empty(Frame.Exceptions);
    }

    /// <summary>Random dressing (the race's rivals, PrepareRandomStyleItems(false)) never dresses an
    /// item of a locked model pack; once the pack's store content is obtained it can.</summary>
    [Fact]
    public void LockedModelPackItemIsRefusedUntilUnlocked()
    {
        TallenorDressController controller = StartWithBasicDress();
        foreach (string category in DressupCategories)
        {
            for (int i = 1; i <= 2; i++)
            {
                string pack = "model_" + category + "_00" + i;
                MainScene.PlaceModelArt(pack, category + "_00" + i);
                MainScene.PlaceArt(pack, "dress_toon.matab", new Material(Shader.Find("dress_toon")));
            }
        }
        GameStoreProductItemContentDressModelPackData headgear = new GameStoreProductItemContentDressModelPackData("model_headgear_002");
        Assert.False(headgear.IsObtained());

        for (int round = 0; round < 4; round++)
        {
            DressRandomly(controller);
            foreach (string category in DressupCategories)
            {
                Assert.False(controller.StyleItemIsDressed(category + "_002"), category + "_002");
            }
        }

        headgear.Obtain(true);
        Assert.True(headgear.IsObtained());
        bool dressed = false;
        for (int round = 0; round < 40 && !dressed; round++)
        {
            DressRandomly(controller);
            dressed = controller.StyleItemIsDressed("headgear_002");
        }
        Assert.True(dressed);
        Assert.False(controller.StyleItemIsDressed("shoes_002"));
        Assert.Empty(Frame.Exceptions);
    }

    /// <summary>The game started, and the puppy of the Main scene given its basic dress as
    /// GameMainController prepares it on the first scene switch and the Map puts it on.</summary>
    static TallenorDressController StartWithBasicDress()
    {
        Host.StartGame();
        TallenorDressController controller = TallenorDressController.SharedController;
        controller.PrepareDressDatas();
        Assert.True(MainScene.StepUntil(() => controller.AllsDressDataPrepareIsReady, 60));
        controller.SetDressCharacter(MainScene.Puppy.transform, GameData.SharedData.CharacterRootBoneName);
        controller.PrepareBasicDress();
        Assert.True(MainScene.StepUntil(() => controller.AllBasicDressPrepareIsReady, 60));
        controller.UpdateStyleItems(false, false, true);
        return controller;
    }

    static void DressRandomly(TallenorDressController pController)
    {
        pController.PrepareRandomStyleItems(false);
        Assert.True(MainScene.StepUntil(() => pController.AllWillAddedStyleItemsIsReady, 60));
        pController.UpdateStyleItems(false, false, true);
    }
}
