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

    [Fact]
    public void J06_TheMusicSwitchTurnsTheMusicOffAndOn()
    {
        GameMainController controller = Host.StartGame();
        AudioSource music = controller.GetComponent<AudioSource>();
        GameObject musicButton = GameObject.Find("Button - Music");
        Assert.True(controller.MusicIsOn);
        Assert.True(music.isPlaying);

        Host.Click(musicButton);
        Assert.False(controller.MusicIsOn);
        Assert.False(music.isPlaying);
        Assert.False(musicButton.GetComponent<GameUISwitchSpriteIDButton>().IsOn);

        Host.Click(musicButton);
        Assert.True(controller.MusicIsOn);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void J07_EachScenePlaysTheMusicGameDataNamesForIt()
    {
        GameMainController controller = Host.StartGame();
        AudioSource music = controller.GetComponent<AudioSource>();

        Assert.Equal(GameData.SharedData.BgMusicResourceBySceneID(GameSceneId.Main).BgMusicName, music.clip.name);
        Assert.True(music.loop);
        Assert.True(music.isPlaying);
        // The store scene has its own entry, so starting it does not dereference a missing one.
        Assert.NotNull(GameData.SharedData.BgMusicResourceBySceneID(GameSceneId.Store));
    }

    [Fact]
    public void J08_TheBackKeyQuitsOnTheCoverPageButNotDuringASwitch()
    {
        Host.StartGame();
        Input.SetKeyDown(KeyCode.Escape);
        Frame.Step();
        Assert.True(Application.QuitRequested);

        Host.StartGame();
        Host.Click(GameObject.Find("Button - Start"));
        Input.SetKeyDown(KeyCode.Escape);
        Frame.Step();
        Assert.False(Application.QuitRequested);
    }

    [Fact]
    public void J09_PausingSavesTheRecordAndResumingClearsNotifications()
    {
        Host.StartGame();
        GameData.SharedData.GiftAdd(2);
        if (System.IO.File.Exists(PlayerPrefs.FilePath))
        {
            System.IO.File.Delete(PlayerPrefs.FilePath);
        }

        Frame.ApplicationPause(true);
        Assert.True(System.IO.File.Exists(PlayerPrefs.FilePath));
        Assert.NotEmpty(GamePluginManager.ShareManager.LocalNotifications);

        Frame.ApplicationPause(false);
        Assert.Empty(GamePluginManager.ShareManager.LocalNotifications);
    }
}
