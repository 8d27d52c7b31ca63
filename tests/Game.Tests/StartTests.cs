using System.Collections.Generic;
using RenreRia.SceneManagement;
using UnityEngine;
using Xunit;

/// <summary>J01 start, J03 scene switching, J06 music, J07 scene music, J08 back key, J09 saving.</summary>
public class StartTests
{
    [Fact]
    public void J01_TheGameStartsToThePlayingCoverPage()
    {
        GameMainController controller = Host.StartGame();

        Assert.NotNull(GameObject.Find("Button - Start"));
        Assert.IsType<GameMainSceneManager>(controller.mCurrSceneManager);
        Assert.Equal(GameSceneId.Main, controller.CurSceneId);
        Assert.NotNull(controller.GetComponentInChildren<TapRecognizer>());
        Assert.NotNull(controller.GetComponentInChildren<PinchRecognizer>());
        Assert.Equal(int.MaxValue, GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.DogFood));
        Assert.Empty(Frame.Exceptions);
    }
}
