/*
 * Checks what a player does in the Photo scene: shooting and saving a photo, switching backdrops,
 * the purchase lock, pinch zoom, an album picture, camera mode behind a permission, and tapping
 * the puppy. PhotoScene.Enter resets the host and builds the Main scene. It then tags the parts of
 * the Main scene the Photo scene looks up and registers the Photo manager prefab, backdrops, lock
 * mask and screenshot capture in Resources. It buys the scene unless told not to, then enters.
 * ShownTexture reads the middle backdrop tile, and ShownBackdrop turns that texture's name back
 * into a number from 1 to 4.
 */
using System.IO;
using RenreRia.GlobalCommon;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J29 take and save a photo, J30 backdrop, camera and pose, J28's tap on the puppy in the Photo scene.</summary>
public class PhotoTests
{
    [Fact]
    public void J29_ShootWritesTheScreenshotAndSaveHandsItToTheGalleryOnce()
    {
        GameMainController controller = PhotoScene.Enter();
        // The old screenshot is deleted, so the size check reads the file this shot writes.
        File.Delete(controller.ScreenshotPath);

        // Two quick shoot clicks must still yield a single capture.
        Host.Click(PhotoScene.Button(GameButtonId.Common_Shoot));
        Host.Click(PhotoScene.Button(GameButtonId.Common_Shoot));
        // Waits up to 120 frames for the preview popup to appear.
        Assert.True(MainScene.StepUntil(() => Object.FindObjectOfType<GameUIPopupPhotoContent>() != null, 120));

        Assert.Single(Object.FindObjectsOfType<GameScreenshotCapture>());
        // The PNG written measures the full screen.
        Assert.Equal(new Vector2(Screen.width, Screen.height), PhotoScene.PngSize(controller.ScreenshotPath));
        Texture preview = Object.FindObjectOfType<GameUIPopupPhotoContent>().GetComponent<UITexture>().mainTexture;
        Assert.Equal(Screen.width, preview.width);

        // The popup is the parent of the photo content; its Save and Close buttons are searched
        // under it.
        GameObject popup = Object.FindObjectOfType<GameUIPopupPhotoContent>().transform.parent.gameObject;
        Host.Click(PhotoScene.Button(popup, GameButtonId.Photo_Save));
        Frame.Step(2);
        // A second Save must not add another gallery image.
        Host.Click(PhotoScene.Button(popup, GameButtonId.Photo_Save));
        Frame.Step(2);
        Assert.Single(NativeGallery.SavedImages);
        Assert.True(File.Exists(NativeGallery.SavedImages[0]));

        // Closing the popup removes the capture object within three frames.
        Host.Click(PhotoScene.Button(popup, GameButtonId.Common_Close));
        Frame.Step(3);
        Assert.Empty(Object.FindObjectsOfType<GameScreenshotCapture>());
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J30_NextAndPreviousSwitchTheBackdrop()
    {
        PhotoScene.Enter();
        int first = PhotoScene.ShownBackdrop();

        Host.Click(PhotoScene.Button(GameButtonId.Photo_ImageNext));
        Frame.Step(60);
        // Next wraps through four backdrops by first % 4 + 1: 1 to 2, 2 to 3, 3 to 4, and 4 back
        // to 1.
        Assert.Equal(first % 4 + 1, PhotoScene.ShownBackdrop());

        // Previous undoes the turn, and 60 frames cover each one.
        Host.Click(PhotoScene.Button(GameButtonId.Photo_ImagePrev));
        Frame.Step(60);
        Assert.Equal(first, PhotoScene.ShownBackdrop());
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J30_ThePhotoSceneIsLockedUntilBought()
    {
        GameMainController controller = PhotoScene.Enter(pBought: false);
        int first = PhotoScene.ShownBackdrop();

        // Without the purchase the lock mask is shown, and Next leaves the backdrop as it was.
        Assert.NotNull(Object.FindObjectOfType<GameSceneLockMask>());
        Host.Click(PhotoScene.Button(GameButtonId.Photo_ImageNext));
        Frame.Step(60);
        Assert.Equal(first, PhotoScene.ShownBackdrop());
    }

    [Fact]
    public void J30_APinchScalesThePuppyBetweenATenthAndFullSize()
    {
        GameMainController controller = PhotoScene.Enter();
        PinchRecognizer pinch = controller.GetComponentInChildren<PinchRecognizer>();
        Transform root = controller.SceneCharacterRootTrans;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);

        // The recognizer is raised directly with a centre and a delta, and the test checks only
        // the resulting scales.
        pinch.RaisePinch(ContinuousGesturePhase.Started, centre, 0f);
        pinch.RaisePinch(ContinuousGesturePhase.Updated, centre, 10f);
        // After a delta of 10 the root's scale is expected to be 0.8 times 1.08.
        Assert.Equal(0.8f * 1.08f, root.localScale.x, 4);
        pinch.RaisePinch(ContinuousGesturePhase.Updated, centre, 100f);
        // A delta of 100 stops at full size 1, and -200 stops at a tenth, 0.1.
        Assert.Equal(1f, root.localScale.x, 4);
        pinch.RaisePinch(ContinuousGesturePhase.Updated, centre, -200f);
        Assert.Equal(0.1f, root.localScale.x, 4);
        pinch.RaisePinch(ContinuousGesturePhase.Ended, centre, 0f);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J30_TheAlbumButtonPutsThePickedPictureBehindThePuppy()
    {
        PhotoScene.Enter();
        string picked = Path.Combine(Application.temporaryCachePath, "picked.png");
        // A 33 by 22 PNG is written to the temporary cache to be picked.
        File.WriteAllBytes(picked, new Texture2D(33, 22).EncodeToPNG());

        NativeGallery.PickedImagePath = null;
        Host.Click(PhotoScene.Button(GameButtonId.Photo_ImageAlbum));
        Frame.Step(5);
        Assert.NotNull(PhotoScene.ShownTexture());
        // With no picked path the backdrop stays, and it is not 33 wide, since the registered
        // backdrops are 101 to 104 wide.
        Assert.NotEqual(33, PhotoScene.ShownTexture().width);

        NativeGallery.PickedImagePath = picked;
        Host.Click(PhotoScene.Button(GameButtonId.Photo_ImageAlbum));
        Frame.Step(5);
        Assert.Equal(33, PhotoScene.ShownTexture().width);
        Assert.Equal(22, PhotoScene.ShownTexture().height);
        Assert.Empty(Frame.Exceptions);
    }

    [Fact]
    public void J30_CameraModeAsksForTheCameraPermissionFirst()
    {
        PhotoScene.Enter();
        // One back-facing device is set up; the finally block puts devices back to null so later
        // tests see no camera.
        WebCamTexture.devices = new[] { new WebCamDevice("back", false) };
        try
        {
            Texture backdrop = PhotoScene.ShownTexture();

            // Refused: the backdrop stays.
            Host.Click(PhotoScene.Button(GameButtonId.Photo_ModeSwitch));
            Frame.Step(3);
            // The first switch asks for the webcam exactly once, and without a grant the backdrop
            // stays the same object.
            Assert.Equal(UserAuthorization.WebCam, Assert.Single(Application.RequestedAuthorizations));
            Assert.Same(backdrop, PhotoScene.ShownTexture());

            // Granted: back to the picture, then the camera picture replaces it.
            Application.GrantedAuthorizations.Add(UserAuthorization.WebCam);
            Host.Click(PhotoScene.Button(GameButtonId.Photo_ModeSwitch));
            Frame.Step(3);
            Assert.Same(backdrop, PhotoScene.ShownTexture());
            // The second click left the same backdrop; this third click asks again, making two
            // requests in all, and then shows a playing WebCamTexture.
            Host.Click(PhotoScene.Button(GameButtonId.Photo_ModeSwitch));
            Frame.Step(3);
            Assert.Equal(2, Application.RequestedAuthorizations.Count);
            WebCamTexture camera = Assert.IsType<WebCamTexture>(PhotoScene.ShownTexture());
            Assert.True(camera.isPlaying);
            Assert.Empty(Frame.Exceptions);
        }
        finally
        {
            WebCamTexture.devices = null;
        }
    }

    [Fact]
    public void J28_TappingThePuppyInThePhotoScenePlaysItsTouchReaction()
    {
        GameMainController controller = PhotoScene.Enter();
        Transform root = controller.SceneCharacterRootTrans;
        Animation puppy = controller.SceneCharacterTrans.GetComponent<Animation>();
        TapRecognizer tap = controller.GetComponentInChildren<TapRecognizer>();
        string stand = GameData.SharedData.mCharaterTouchStand.AnimName, seat = GameData.SharedData.mCharaterTouchSeat.AnimName;

        // A point three world units right of the puppy's root, turned into screen space by the
        // main camera; the mouse position is set to it as well as the tap.
        Vector3 aside = controller.SceneMainCamera.WorldToScreenPoint(root.position + new Vector3(3f, 0f, 0f));
        Input.mousePosition = aside;
        tap.RaiseTap(aside);
        Frame.Step();
        // A tap that misses the puppy plays neither touch clip.
        Assert.False(puppy.IsPlaying(stand) || puppy.IsPlaying(seat));

        // The reaction suits the pose the puppy is in (standing or sitting).
        string touch = controller.SceneCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>().IsStand ? stand : seat;
        Vector3 onPuppy = controller.SceneMainCamera.WorldToScreenPoint(root.position);
        Input.mousePosition = onPuppy;
        tap.RaiseTap(onPuppy);
        // Checked without stepping a frame, so the clip is playing right after the tap.
        Assert.True(puppy.IsPlaying(touch));
        Assert.Empty(Frame.Exceptions);
    }
}

/// <summary>
/// The Photo scene as the game loads it: Resources "scene_manager_photo" (the manager with its UI,
/// backdrop tile and bubble prefabs), the backdrop bundles, "common_scene_lock_mask" and
/// "common_screenshot_capture"; and what the Main scene holds for this scene (the tagged
/// background root, the puppy's tagged collider and its touch clip).
/// </summary>
public static class PhotoScene
{
    /// <summary>
    /// ShownBackdrop maps a texture name to its index here plus one.
    /// </summary>
    public static readonly string[] Backdrops = { "bg_photo_001", "bg_photo_002", "bg_photo_003", "bg_photo_004" };

    /// <summary>Starts the game, registers the Photo scene and enters it from the cover page
    /// (bought first unless told otherwise, as the billing does on a purchase).</summary>
    public static GameMainController Enter(bool pBought = true)
    {
        Host.Reset();
        GameMainController controller = MainScene.Build();
        // The tags, collider and clips are added before any frame runs.
        HoldMainSceneParts();
        MainScene.StepUntil(() => GameObject.Find("Button - Start") != null);
        Register();
        if (pBought)
        {
            // Buys the Photo scene's unlock product by the bundle identifier the share manager
            // builds.
            GameData.SharedData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo));
        }
        Host.EnterScene(controller, GameSceneId.Photo);
        // The backdrop turns in (1 s) before the scene takes touches.
        Frame.Step(40);
        return controller;
    }

    static void HoldMainSceneParts()
    {
        // Tags are set on the Main scene's objects; ShownTexture finds the background root by this
        // tag.
        MainScene.SceneRoot.transform.Find("SceneContentRoot/Background Root").gameObject.tag = "Scene_Background_Root";
        GameObject characterRoot = MainScene.Puppy.transform.parent.gameObject;
        characterRoot.tag = "Scene_Character_Root";
        // A 2x3x2 box on the character root is what J28 taps, at its centre and three units aside.
        characterRoot.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 2f);
        Animation puppy = MainScene.Puppy.GetComponent<Animation>();
        // The touch clips are added so the Animation can play them by name.
        puppy.AddClip(new AnimationClip { name = "interaction01" }, "interaction01");
        puppy.AddClip(new AnimationClip { name = "interaction04" }, "interaction04");
    }

    static void Register()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Photo");
        // The mode button is a switch button, which is why Button(pId) falls back to searching
        // GameUISwitchSpriteIDButton.
        MainScene.Button<GameUISwitchSpriteIDButton>(ui, "Button - Mode").buttonId = GameButtonId.Photo_ModeSwitch;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Camera").buttonId = GameButtonId.Photo_CameraSwitch;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Album").buttonId = GameButtonId.Photo_ImageAlbum;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Prev").buttonId = GameButtonId.Photo_ImagePrev;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Next").buttonId = GameButtonId.Photo_ImageNext;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Shoot").buttonId = GameButtonId.Common_Shoot;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Back").buttonId = GameButtonId.Common_Back;
        MainScene.Button<GameUISpriteIDButton>(ui, "Button - Effect").buttonId = GameButtonId.Common_Effect;
        MainScene.Child(ui, "Sprite (File Tip)").AddComponent<UISprite>();

        GamePhotoSceneManager manager = Host.RegisterSceneManager<GamePhotoSceneManager>("scene_manager_photo", ui);
        GameObject tile = Frame.NewPrefab("Texture - Background");
        tile.AddComponent<UITexture>();
        // Backdrop tiles come from this prefab, and ShownTexture takes the middle one by x.
        manager.sceneBackgroundObjectPrefab = tile;
        GameObject bubble = Frame.NewPrefab("Particle Bubble");
        bubble.AddComponent<ParticleSystem>();
        manager.particleBubblePrefab = bubble;

        string folder = Path.Combine(Application.streamingAssetsPath, "assetbundles_android/bgs");
        Directory.CreateDirectory(folder);
        for (int i = 0; i < Backdrops.Length; i++)
        {
            // Each backdrop gets an empty file at its bundle path and a texture registered in
            // Resources under the same file name; widths 101 to 104 tell them apart, and the name
            // is what ShownBackdrop reads.
            File.WriteAllBytes(Path.Combine(folder, Backdrops[i] + ".texab"), new byte[0]);
            Resources.Register(Backdrops[i] + ".texab", new Texture2D(100 + i + 1, 100) { name = Backdrops[i] });
        }

        GameObject lockMask = Frame.NewPrefab("common_scene_lock_mask");
        lockMask.AddComponent<GameSceneLockMask>();
        MainScene.Button<GameUISpriteIDButton>(lockMask, "Button - Map").buttonId = GameButtonId.Common_Map;
        Resources.Register("common_scene_lock_mask", lockMask);
        // The capture is registered here too, so every Photo test can shoot.
        RegisterCapture();
    }

    /// <summary>"common_screenshot_capture": the flash, its sound and the preview popup.</summary>
    public static void RegisterCapture()
    {
        GameObject capture = Frame.NewPrefab("common_screenshot_capture");
        capture.AddComponent<AudioSource>();
        // The flash clip lasts 0.2 s.
        capture.AddComponent<Animation>().AddClip(new AnimationClip { name = "ScreenshotCapture_Flash", length = 0.2f }, "ScreenshotCapture_Flash");
        GameScreenshotCapture screenshot = capture.AddComponent<GameScreenshotCapture>();
        GameObject preview = Frame.NewPrefab("Popup - Photo Preview");
        preview.AddComponent<TallenorUITransitionPlayer>();
        GameObject photo = MainScene.Child(preview, "Texture - Photo");
        UITexture photoTexture = photo.AddComponent<UITexture>();
        // The preview is 400 by 300, while J29 checks that the shown texture is as wide as the
        // screen.
        photoTexture.width = 400;
        photoTexture.height = 300;
        GameUIPopupPhotoContent content = photo.AddComponent<GameUIPopupPhotoContent>();
        content.photoBackground = MainScene.Child(preview, "Sprite - Frame");
        content.photoBackground.AddComponent<UISprite>();
        MainScene.Button<GameUISpriteIDButton>(preview, "Button - Save").buttonId = GameButtonId.Photo_Save;
        MainScene.Button<GameUISpriteIDButton>(preview, "Button - Close").buttonId = GameButtonId.Common_Close;
        screenshot.previewPopupObjectPrefab = preview;
        Resources.Register("common_screenshot_capture", capture);
    }

    public static GameObject Button(GameButtonId pId)
    {
        // Host.FindButton is tried first; when it finds nothing, the scene's switch buttons are
        // searched, and First throws if none has the id.
        return Host.FindButton(pId) != null ? Host.FindButton(pId).gameObject
            : Object.FindObjectsOfType<GameUISwitchSpriteIDButton>().First(b => b.buttonId == pId).gameObject;
    }

    public static GameObject Button(GameObject pRoot, GameButtonId pId)
    {
        // GetComponentsInChildren without includeInactive finds only active buttons under pRoot.
        return pRoot.GetComponentsInChildren<GameUISpriteIDButton>().First(b => b.buttonId == pId).gameObject;
    }

    /// <summary>The tile behind the puppy (the middle one of the three, as the game takes it).</summary>
    public static Texture ShownTexture()
    {
        UITexture[] tiles = GameObject.FindWithTag("Scene_Background_Root").GetComponentsInChildren<UITexture>();
        // Tiles are sorted by local x and the second one taken; fewer than two tiles makes
        // ElementAt throw.
        return tiles.OrderBy(t => t.transform.localPosition.x).ElementAt(1).mainTexture;
    }

    /// <summary>The number (1-4) of the backdrop on show.</summary>
    public static int ShownBackdrop()
    {
        // A name not in Backdrops gives IndexOf -1, so the result is 0.
        return System.Array.IndexOf(Backdrops, ShownTexture().name) + 1;
    }

    public static Vector2 PngSize(string pPath)
    {
        byte[] b = File.ReadAllBytes(pPath);
        // Byte 1 of the PNG signature is 'P'.
        Assert.Equal((byte)'P', b[1]);
        // Width and height are the big-endian 32-bit values at bytes 16 and 20, in the IHDR chunk
        // that follows the 8-byte signature.
        return new Vector2((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
    }
}
