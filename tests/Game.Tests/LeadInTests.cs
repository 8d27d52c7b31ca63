/*
 * Checks the parts that run before or beside the game's scenes: the splash and its expansion
 * download, the logo's timed scene load, the orientation warning, the texture picked by language,
 * and the animation tester. Each test starts from Host.Reset and builds only the objects and
 * fields the component reads. It then steps frames with Frame.Step and reads the recorded scene
 * loads, the quit request, the active flags and the playing animations.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J02 the splash, logo and warning lead-in; the components a scene holds by itself
/// (the language texture, the animation tester). Each runs on its own object, as the first
/// build scene would hold it.</summary>
public class LeadInTests
{
    /// <summary>
    /// Registers Splash and Main as the build scenes, in that order, and gives the splash its
    /// background texture child before the splash component is added, so the child already exists
    /// when the component starts.
    /// </summary>
    static GameObject SplashScene()
    {
        Host.Reset();
        SceneManager.BuildScenes.Add("Splash");
        SceneManager.BuildScenes.Add("Main");
        GameObject splash = new GameObject("Splash");
        MainScene.Child(splash, "Texture - Background").AddComponent<UITexture>();
        splash.AddComponent<TallenorGlobalSplash>();
        return splash;
    }

    [Fact]
    public void J02_TheSplashDownloadsTheExpansionThenLoadsSceneOne()
    {
        // Ten frames must be enough for the splash to fetch once with the app's public key, load
        // Main as the only scene and stretch the background to the screen width, all without
        // asking to quit.
        UITexture background = SplashScene().GetComponentInChildren<UITexture>();
        Frame.Step(10);

        Assert.Equal(1, GooglePlayDownloader.FetchCount);
        Assert.Equal(GamePluginManager.AppPublicKey, GooglePlayDownloader.PublicKey);
        Assert.Equal(new[] { "Main" }, SceneManager.LoadedScenes);
        Assert.Equal(Screen.width, background.width);
        Assert.False(Application.QuitRequested);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J02_TheSplashQuitsAndLoadsNothingWhenNoExpansionCanBeStored()
    {
        SplashScene();
        // With no path to store the expansion, the splash asks to quit and loads nothing, not even
        // Main.
        GooglePlayDownloader.ExpansionFilePath = null;
        Frame.Step(10);

        Assert.True(Application.QuitRequested);
        Assert.Empty(SceneManager.LoadedScenes);
    }

    [Fact]
    public void J02_TheLogoLoadsItsNextSceneAfterItsSleepTimeAndNothingWithoutAName()
    {
        Host.Reset();
        Logo logo = new GameObject("Logo").AddComponent<Logo>();
        logo.nextSceneName = "Splash";
        logo.sleepTime = 1f;
        // A second logo with the same sleep time but no next scene name; no load from it may ever
        // appear.
        new GameObject("Logo - Unnamed").AddComponent<Logo>().sleepTime = 1f;

        // Twenty frames fall short of the one-second sleep and thirty-five pass it, so exactly one
        // load shows up, the named Splash.
        Frame.Step(20);
        Assert.Empty(SceneManager.LoadedScenes);
        Frame.Step(15);
        Assert.Equal(new[] { "Splash" }, SceneManager.LoadedScenes);
    }

    [Fact]
    public void J02_TheWarningShowsTheLayoutOfTheScreenAndHidesAfterItsTime()
    {
        Host.Reset();
        GameObject warning = new GameObject("Warning");
        // The object stays inactive while the component is added and both children are assigned,
        // so its start-up code runs on activation with both fields already set.
        warning.SetActive(false);
        Warning component = warning.AddComponent<Warning>();
        component.warningLand = MainScene.Child(warning, "Land");
        component.warningPort = MainScene.Child(warning, "Port");
        warning.SetActive(true);

        // The test screen is wider than tall, so the landscape child shows and the portrait one
        // stays hidden; 80 frames later the whole warning has hidden itself.
        Frame.Step(2);
        Assert.True(component.warningLand.activeSelf);
        Assert.False(component.warningPort.activeSelf);
        Assert.True(warning.activeSelf);
        Frame.Step(80);
        Assert.False(warning.activeSelf);
    }

    static UITexture LanguageTexture(Texture pSceneTexture)
    {
        GameObject picture = new GameObject("Texture - Title");
        // The object stays inactive until the texture, the controller and both resource names are
        // in place, so the controller starts with all of them set; the 1 x 1 texture is the
        // scene's own picture that must be replaced.
        picture.SetActive(false);
        UITexture texture = picture.AddComponent<UITexture>();
        texture.mainTexture = pSceneTexture;
        GameNGUIMultiLanguageController controller = picture.AddComponent<GameNGUIMultiLanguageController>();
        controller.targetEnResName = "title_en";
        controller.targetJapResName = "title_jp";
        picture.SetActive(true);
        return texture;
    }

    [Fact]
    public void TheLanguageTextureShowsTheTextureNamedForTheGamesLanguage()
    {
        Host.Reset();
        // With the language ja_JP and title_jp registered, the controller must swap in that 4 x 2
        // texture and keep the scale at one.
        RenreRiaAndroid.CurrentLanguage = "ja_JP";
        Texture2D japanese = new Texture2D(4, 2);
        Resources.Register("title_jp", japanese);
        UITexture texture = LanguageTexture(new Texture2D(1, 1));

        Frame.Step();
        Assert.Same(japanese, texture.mainTexture);
        Assert.Equal(Vector3.one, texture.transform.localScale);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void TheAnimationTesterPlaysItsClipsInTurnAndWrapsAround()
    {
        Host.Reset();
        GameObject model = new GameObject("Model");
        model.SetActive(false);
        Animation animation = model.AddComponent<Animation>();
        // Five clips of one second each. After one frame the test expects jump, then sit 31 frames
        // later, then idle after 31 more, which shows the wrap from the last name back to the
        // first.
        string[] names = { "idle", "walk", "run", "jump", "sit" };
        foreach (string name in names)
        {
            animation.AddClip(new AnimationClip { length = 1f }, name);
        }
        model.AddComponent<AnimTest>().animNames = names;
        model.SetActive(true);

        Frame.Step();
        Assert.True(animation.IsPlaying("jump"));
        Frame.Step(31);
        Assert.True(animation.IsPlaying("sit"));
        Frame.Step(31);
        Assert.True(animation.IsPlaying("idle"));
        Assert.Empty(Frame.Exceptions);
    }
}
