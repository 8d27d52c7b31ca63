/*
 * Each test starts the game through Host.StartGame or MapScene.StartOnMap, then drives it with
 * clicks, key presses and frame steps and checks state on GameMainController, GameData and the
 * stubbed platform services. The tests cover the cover page after startup, the music switch,
 * per-scene music, the back key, saving and notifications on pause, and scene switching. Most
 * tests end by asserting that Frame.Exceptions is empty, so an exception raised during any frame
 * fails the test.
 */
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
        // At startup the dog food count is unlimited, reported as int.MaxValue.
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

        // One click turns the music off on three fronts: the controller flag, the playing
        // AudioSource and the switch button's IsOn state.
        Host.Click(musicButton);
        Assert.False(controller.MusicIsOn);
        Assert.False(music.isPlaying);
        Assert.False(musicButton.GetComponent<GameUISwitchSpriteIDButton>().IsOn);

        // A second click on the same button turns the music flag and playback back on.
        Host.Click(musicButton);
        Assert.True(controller.MusicIsOn);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void J07_EachScenePlaysTheMusicGameDataNamesForIt()
    {
        GameMainController controller = Host.StartGame();
        AudioSource music = controller.GetComponent<AudioSource>();

        // The clip is matched by name against the GameData entry for the Main scene, and it must
        // loop.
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
        // One frame is enough for the Escape press to be handled.
        Frame.Step();
        Assert.True(Application.QuitRequested);

        Host.StartGame();
        // Clicking Start begins a scene switch, so this Escape press arrives mid-switch and must
        // not request quit.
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
        // Deleting the prefs file first means the assertion below can only pass if the pause
        // itself wrote the file.
        if (System.IO.File.Exists(PlayerPrefs.FilePath))
        {
            System.IO.File.Delete(PlayerPrefs.FilePath);
        }

        Frame.ApplicationPause(true);
        Assert.True(System.IO.File.Exists(PlayerPrefs.FilePath));
        // Pausing schedules exactly three notifications.
        Assert.Equal(3, Prime31.EtceteraAndroid.ScheduledNotifications.Count);

        Frame.ApplicationPause(false);
        Assert.Empty(Prime31.EtceteraAndroid.ScheduledNotifications);
    }

    [Fact]
    public void J03_ASwitchReplacesTheManagerAndReEnteringAnEarlierSceneTrimsThePath()
    {
        GameMainController controller = MapScene.StartOnMap();
        Assert.Null(Object.FindObjectOfType<GameMainSceneManager>());
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);

        // Main, Map, PaintGame; then Map again trims the path back to Main, Map.
        Host.EnterScene(controller, GameSceneId.PaintGame);
        Assert.Null(Object.FindObjectOfType<GameMapSceneManager>());
        Host.EnterScene(controller, GameSceneId.Map);
        // The store's manager prefab must be registered before EnterStore, because only Main, Map
        // and PaintGame are set up here.
        StoreScene.RegisterStoreScene();
        controller.EnterStore();
        // Waits up to 900 frames for both the manager swap and the end of the transition; the two
        // extra frames then let the store finish settling.
        MainScene.StepUntil(() => controller.mCurrSceneManager is GameStoreSceneManager && controller.SceneSwitchTransitionFinished, 900);
        Frame.Step(2);

        // The store's back returns to the scene before it on the trimmed path.
        Input.SetKeyDown(KeyCode.Escape);
        MainScene.StepUntil(() => controller.mCurrSceneManager is GameMapSceneManager && controller.SceneSwitchTransitionFinished, 900);
        Assert.Equal(GameSceneId.Map, controller.CurSceneId);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J03_AMissingScenePrefabLeavesTheSwitchWithoutAManager()
    {
        GameMainController controller = Host.StartGame();
        Host.Click(GameObject.Find("Button - Start"));
        // No map manager is registered in this test, so it steps until the switch has asked
        // Resources for it, then runs ten more frames.
        MainScene.StepUntil(() => Resources.AskedPaths.Contains("scene_manager_map"));
        Frame.Step(10);

        // The failed load leaves no current manager and an unfinished transition, and it raises no
        // exception.
        Assert.Null(controller.mCurrSceneManager);
        Assert.False(controller.SceneSwitchTransitionFinished);
        Assert.Empty(Frame.Exceptions);
    }
}
