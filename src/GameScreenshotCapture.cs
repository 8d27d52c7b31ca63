/*
 * Takes one screenshot when the component starts, shows it in a preview popup, and then removes
 * itself. Start caches the controllers and runs a single coroutine. That coroutine blocks input
 * under a mask, renders the target camera into a scaled and watermarked texture, and writes it as
 * PNG to ScreenshotPath. It then plays the shutter sound and the flash, waits for any other screen
 * popup to close, and opens the preview with its buttons wired. The coroutine spins until
 * mPreviewPopupIsShowing is cleared by a callback, then tears everything down and reports through
 * onScreenshotProcessFinished. Saving goes through NativeGallery for the Save button, or through
 * the plugin manager's album routine on the dismiss path and after Android storage permissions are
 * granted.
 */
using System.Collections;
using System.IO;
using RenreRia.GlobalCommon;
using UnityEngine;

[
    RequireComponent(typeof(Animation)),
    RequireComponent(typeof(AudioSource)),
    AddComponentMenu("Game/Common/Screenshot Capture")
]
public class GameScreenshotCapture : MonoBehaviour
{
    /// <summary>
    /// The argument is isSavePhoto, which is true when Save was the last button chosen and no save
    /// failure has reset it.
    /// </summary>
    public delegate void OnScreenshotProcessFinished(bool bSaveNewPhoto);

    /// <summary>
    /// Created by CaptureScreen, shown in the popup, handed to NativeGallery on save, and destroyed
    /// when the coroutine ends.
    /// </summary>
    private Texture2D screenshot;

    public OnScreenshotProcessFinished onScreenshotProcessFinished;

    public AudioClip captureSound;

    public Texture2D flashTexture;
    public Color flashColor = Color.white;
    /// <summary>
    /// OnGUI draws the full-screen flash while this is true, which lasts for the flash clip's
    /// length.
    /// </summary>
    private bool mFlashIsShowing = false;
    public string watermarkTextureName = "texture_photo_watermark";

    // preview ////////////////////////////////////////////////////
    public GameObject previewPopupObjectPrefab;
    private TallenorUITransitionPlayer mPreviewPopup;
    /// <summary>
    /// The capture coroutine waits while this is true, so clearing it ends the whole process; the
    /// button handlers also ignore input once it is false.
    /// </summary>
    public bool mPreviewPopupIsShowing = false; // public for wp8

    // share ////////////////////////////////////////////////////
    private bool mContentIsShareing = false;

    private GameMainController mMainController;

    private GamePluginManager mPluginManager;

    private bool isAppear;

    //============================================================
    private bool isSavePhoto = false;

    /// <summary>
    /// Backs IsSaveToAlbum and is reset in Start; when true, closing the popup through its
    /// transition also calls SavePhoto.
    /// </summary>
    private bool mNeedSaveToAlbum;

    /// <summary>
    /// When null at capture time, SceneMainCamera is used; SetTargetCamera only takes effect if
    /// called before the coroutine's first end-of-frame wait finishes.
    /// </summary>
    private Camera targetCamera;

    //////// Android Permission ////////
    private bool isProcessSave = false;

    /// <summary>
    /// Set under lock by the permission callback and read and cleared under the same lock in
    /// LateUpdate, so each grant triggers at most one album save.
    /// </summary>
    private bool _savePhotoOnNextUpdate;

    /////////////////// Clip Object for move /////////////
    private GameObject mRemoveObject;

    #region UNITY_MB_METHODS
    
    void Start()
    {
        // The coroutine relies on both cached references, so they must be set before it starts.
        mPluginManager = GamePluginManager.ShareManager;
        mMainController = GameMainController.SharedController;
        mNeedSaveToAlbum = false;

        StartCoroutine(CaptureScreenshot());
    }

    void OnGUI()
    {
        if (mFlashIsShowing)
        {		
            GUI.color = flashColor;
            // GUI.color tints the flash texture drawn over the whole screen.
            GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), flashTexture);
        }

        // While isAppear is true, the preview flag is cleared on every GUI pass, which lets the
        // capture coroutine finish.
        if (isAppear)
        {
            mPreviewPopupIsShowing = false;
        }

    }
		
    public void SetTargetCamera(Camera pCam)
    {
        targetCamera = pCam;
    }

    public void SaveImageToPhone(Texture2D texture)
    {
        // The file name is timestamped from local time.
        var filename = "SSS-P-" + System.DateTime.Now.ToString("yyyyMMdd-hhmmss");
        var permission = NativeGallery.SaveImageToGallery(texture, filename, "Image.png", null);
    }

    #endregion


    #region COROUTINES

    private IEnumerator CaptureScreenshot()
    {
        // The mask's collider blocks touches from the flash through to the end of the preview, and
        // is turned off again after teardown.
        mMainController.MainScreenMask.ColliderEnabled = true;

        yield return new WaitForEndOfFrame();

        targetCamera = (targetCamera == null) ? mMainController.SceneMainCamera : targetCamera;

        float ratio = mPluginManager.ScreenshotScaleRatio;

        // The size scales by the plugin ratio and truncates; for example, ratio 0.5 on a 1920x1080
        // screen gives a 960x540 capture.
        screenshot = CaptureScreen(targetCamera, (int)(((float)Screen.width) * ratio), (int)(((float)Screen.height) * ratio));

        byte[] bytes = screenshot.EncodeToPNG();
        // This overwrites any earlier file at ScreenshotPath; the album save routines later read
        // that same path.
        File.WriteAllBytes(mMainController.ScreenshotPath, bytes);
        Debug.Log("GameScreenshotCapture->CaptureScreenshot: save screenshot to " + mMainController.ScreenshotPath);
        if (mMainController.MusicIsOn) { GetComponent<AudioSource>().PlayOneShot(captureSound); }

        mFlashIsShowing = true;
        // The Animation component must hold a clip named ScreenshotCapture_Flash, and its length
        // sets how long the flash overlay stays up.
        AnimationClip readyClip = GetComponent<Animation>().GetClip("ScreenshotCapture_Flash");
        GetComponent<Animation>().Play(readyClip.name);
        yield return new WaitForSeconds(readyClip.length);
        mFlashIsShowing = false;

        // Waits for any other popup to close, then claims the shared flag so only one screen popup
        // is shown at a time.
        while (mMainController.ScreenPopupIsShowing)
        {
            yield return new WaitForEndOfFrame();
        }

        mMainController.ScreenPopupIsShowing = true;

        GameObject previewPopupObj = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, previewPopupObjectPrefab);
        // Tilts the preview six degrees clockwise around Z.
        previewPopupObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -6.0f);
        mPreviewPopup = previewPopupObj.GetComponent<TallenorUITransitionPlayer>();
        mPreviewPopup.onUIAppeared += OnPreviewPopupAppeared;
        mPreviewPopup.onUIDisappeared += OnPreviewPopupDisappeared;

        GameUIPopupPhotoContent previewPhotoContent = mPreviewPopup.GetComponentInChildren<GameUIPopupPhotoContent>();
        previewPhotoContent.TextureContent = screenshot;

        // Every sprite button in the popup gets both handlers, and the click handler then
        // dispatches on buttonId.
        GameUISpriteIDButton[] buttons = mPreviewPopup.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton item in buttons)
        {
            item.onWidgetClicked += OnPreviewPopupButtonClicked;
            item.onWidgetPressed += OnPreviewPopupButtonPressed;
        }

        // Fades in a 75% black backdrop over 0.3 seconds; OnPopupOutsideClicked fades it back to
        // clear.
        mMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.75f), 0.3f);
        //display popup screen
        mPreviewPopupIsShowing = true;
        mPreviewPopup.Appear();
        // Ends when OnPreviewPopupDisappeared, OnPopupDisappear or OnGUI clears the flag.
        while (mPreviewPopupIsShowing)
        {
            yield return new WaitForEndOfFrame();
        }
        mPreviewPopup.onUIAppeared -= OnPreviewPopupAppeared;
        mPreviewPopup.onUIDisappeared -= OnPreviewPopupDisappeared;
        Destroy(previewPopupObj);

        mMainController.ScreenPopupIsShowing = false;

        Destroy(screenshot);
        // Destroy is deferred to the end of the frame, so the lines after it still run, including
        // the finished callback.
        Destroy(gameObject);
        mMainController.MainScreenMask.ColliderEnabled = false;

        if (onScreenshotProcessFinished != null) { onScreenshotProcessFinished(isSavePhoto); }
    }

    /// <summary>
    /// Captures through ScreenCapture, reads the PNG back with WWW, and blends the watermark near
    /// the bottom-right corner; if the load reports an error, the blank RGB24 texture of the
    /// requested size is used instead.
    /// </summary>
    IEnumerator CaptureScreenWP8(Camera pCamera, int pWidth, int pHeight)
    {
        ScreenCapture.CaptureScreenshot(Application.temporaryCachePath + "/tempScreenshot.png");

        Texture2D screenshotTexture = new Texture2D(pWidth, pHeight, TextureFormat.RGB24, false);

        WWW www = new WWW("file://" + Application.persistentDataPath + "/tempScreenshot.png");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            screenshotTexture = www.texture;
        }

        Texture2D watermarkTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture2D>(Localization.Get(watermarkTextureName));
        // The watermark is applied only if it is at most half the screenshot's size on both axes,
        // which keeps the inset region inside the texture.
        if (watermarkTexture != null && watermarkTexture.width * 2 <= screenshotTexture.width && watermarkTexture.height * 2 <= screenshotTexture.height)
        {
            int watermarkWidth = watermarkTexture.width;
            int watermarkHeight = watermarkTexture.height;

            // The inset is 1/64 of each side; for example, a 1280x720 shot with a 200-wide mark
            // gives startX 1280-200-20=1060 and startY 11.
            int startX = screenshotTexture.width - watermarkWidth - (screenshotTexture.width / 64);
            int startY = (screenshotTexture.height / 64);

            Color[] watermarkPixels = watermarkTexture.GetPixels(0, 0, watermarkWidth, watermarkHeight);
            Color[] screenshotPixels = screenshotTexture.GetPixels(startX, startY, watermarkWidth, watermarkHeight);

            // This is a standard alpha-over blend: a mark with alpha 0.25 and red 1.0 over a red
            // of 0.2 gives 0.25+0.15=0.4.
            for (int i = 0; i < screenshotPixels.Length; i++)
            {
                float alpha = watermarkPixels[i].a;
                float itAlpha = 1.0f - alpha;

                screenshotPixels[i].r = watermarkPixels[i].r * alpha + screenshotPixels[i].r * itAlpha;
                screenshotPixels[i].g = watermarkPixels[i].g * alpha + screenshotPixels[i].g * itAlpha;
                screenshotPixels[i].b = watermarkPixels[i].b * alpha + screenshotPixels[i].b * itAlpha;
                screenshotPixels[i].a = alpha + screenshotPixels[i].a * itAlpha;
            }

            screenshotTexture.SetPixels(startX, startY, watermarkWidth, watermarkHeight, screenshotPixels);
        }
        Resources.UnloadAsset(watermarkTexture);

        screenshotTexture.Apply();
    }

    /// <summary>
    /// Renders the camera once into a temporary RenderTexture with a 24-bit depth buffer and copies
    /// it into an RGB24 texture. It then stamps the watermark 10 pixels from the right and bottom
    /// edges, because Unity texture rows start at the bottom. There is no size check here, so the
    /// watermark must fit inside the snapshot within that inset.
    /// </summary>
    private Texture2D CaptureScreen(Camera pCamera, int pWidth, int pHeight)
    {
        Texture2D snapshot = new Texture2D(pWidth, pHeight, TextureFormat.RGB24, false);

        RenderTexture targetTexture = new RenderTexture(pWidth, pHeight, 24);

        pCamera.targetTexture = targetTexture;
        pCamera.Render();

        RenderTexture.active = targetTexture;
        snapshot.ReadPixels(new Rect(0, 0, pWidth, pHeight), 0, 0);

        // Restoring both targets returns the camera to screen rendering and leaves no render
        // texture bound before the temporary one is freed.
        pCamera.targetTexture = null;
        RenderTexture.active = null;

        targetTexture.Release();
        Destroy(targetTexture);


        Texture2D watermarkTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture2D>(Localization.Get(watermarkTextureName));
        if (watermarkTexture != null)
        {
            int watermarkWidth = watermarkTexture.width;
            int watermarkHeight = watermarkTexture.height;

            // For example, a 960-wide snapshot with a 128-wide mark gives startX 822.
            int startX = snapshot.width - watermarkTexture.width - 10;
            int startY = 10;

            Color[] snapshotPixels = snapshot.GetPixels(startX, startY, watermarkWidth, watermarkHeight);
            Color[] watermarkPixels = watermarkTexture.GetPixels(0, 0, watermarkWidth, watermarkHeight);

            for (int i = 0; i < snapshotPixels.Length; i++)
            {
                float alpha = watermarkPixels[i].a;
                float itAlpha = 1.0f - alpha;

                snapshotPixels[i].r = watermarkPixels[i].r * alpha + snapshotPixels[i].r * itAlpha;
                snapshotPixels[i].g = watermarkPixels[i].g * alpha + snapshotPixels[i].g * itAlpha;
                snapshotPixels[i].b = watermarkPixels[i].b * alpha + snapshotPixels[i].b * itAlpha;
                // The snapshot's RGB24 format stores no alpha, so only the colour blend shows in
                // the result.
                snapshotPixels[i].a = alpha + snapshotPixels[i].a * itAlpha;
            }

            snapshot.SetPixels(startX, startY, watermarkWidth, watermarkHeight, snapshotPixels);
        }
        Resources.UnloadAsset(watermarkTexture);

        // Apply uploads the edited pixels, which is needed before the texture is shown or encoded.
        snapshot.Apply();

        return snapshot;
    }

    #endregion


    #region UI_CALLBACKS

    private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    /// <summary>
    /// Saving here happens before the flag is cleared, so the screenshot texture is still alive
    /// when it is used.
    /// </summary>
    private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        if (IsSaveToAlbum)
        {
            SavePhoto(mMainController.ScreenshotPath);
        }

        mPreviewPopupIsShowing = false;
    }

    public bool IsSaveToAlbum
    {
        get { return mNeedSaveToAlbum; }
        set { mNeedSaveToAlbum = value; }
    }

    private void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (mPreviewPopupIsShowing == false) { return; }
        if (mContentIsShareing == true) { return; }

        OnButtonClicked(pItem);
    }

    private void OnPreviewPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (mPreviewPopupIsShowing == false) { return; }
        if (mContentIsShareing == true) { return; }

        // The button's pressed look follows the pointer, but only while the preview is active.
        pItem.Pressed = pIsDown;
    }

    //for save button func
    private void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        // Reset on every click, so only the Save button leaves it true.
        isSavePhoto = false;

        GameUISpriteIDButton button = (GameUISpriteIDButton)pItem;
        GameButtonId buttonId = button.buttonId;

        switch (buttonId)
        {
            case GameButtonId.Common_Close:

                isSavePhoto = false;
                OnPopupOutsideClicked(false);
                break;

            case GameButtonId.Photo_Save:

                // isProcessSave blocks repeated saves until OnPopupDisappear resets it after the
                // shrink animation; the popup stays open after the save.
                if (!isProcessSave)
                {
                    isProcessSave = true;
                    isSavePhoto = true;

                    SavePhoto(mMainController.ScreenshotPath);
                }

                break;
        }
    }

    public void SavePhoto(string photoPath)
    {
        // Saves the in-memory texture; the photoPath argument is not read.
        SaveImageToPhone(screenshot);
    }

    public void RequestCameraPermissions()
    {
        // The handler is subscribed before the request so the result is not missed, and it
        // unsubscribes itself.
        AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent += HandlePermissionRequest;
        AndroidPermissionsWrapper.Instance.RequestPermissions(new string[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" });
    }

    public void HandlePermissionRequest(string[] permissions, bool[] isGranted)
    {
        AndroidPermissionsWrapper.Instance.OnRequestPermissionsResultEvent -= HandlePermissionRequest;

        // Both read and write access must be granted before the save is queued.
        if (WasPermissionGranted("android.permission.READ_EXTERNAL_STORAGE", permissions, isGranted) &&
            WasPermissionGranted("android.permission.WRITE_EXTERNAL_STORAGE", permissions, isGranted))
        {
            //do any Unity code that accesses storage here
            lock (this)
            {
                _savePhotoOnNextUpdate = true;
            }
        }
    }

    /// <summary>
    /// Consumes the queued flag on the main loop and starts one album save from ScreenshotPath.
    /// </summary>
    void LateUpdate()
    {
        bool savePhoto = false;
        lock (this)
        {
            savePhoto = _savePhotoOnNextUpdate;
            _savePhotoOnNextUpdate = false;
        }

        if (savePhoto)
        {
            StartCoroutine(mPluginManager.PhotoAlbumSaveImage(mMainController.ScreenshotPath, null));
        }
    }

    bool WasPermissionGranted(string permission, string[] permissions, bool[] isGranted)
    {
        // Linear lookup that assumes isGranted runs parallel to permissions; a permission missing
        // from the list counts as not granted.
        for (int i = 0; i < permissions.Length; ++i)
        {
            if (permissions[i] == permission)
            {
                return isGranted[i];
            }
        }

        return false;
    }

    //callback for screen capture finished popup
    private void OnPopupOutsideClicked(bool pSavePhoto)
    {
        if (mPreviewPopupIsShowing == false) { return; }
        if (mContentIsShareing == true) { return; }

        // isSavePhoto can still be true here from an earlier Save press, for example through
        // ProcessBackEvent. In that case the album save runs on the plugin manager, so it can
        // outlive this object, and the popup shrinks away instead of playing its normal exit.
        if (isSavePhoto)
        {
            mPluginManager.StartCoroutine(mPluginManager.PhotoAlbumSaveImage(mMainController.ScreenshotPath, new GamePluginManager.FailedEvent(OnSaveFailed)));
            DisappearMove();
        }
        else
        {
            mPreviewPopup.Disappear();
        }
        mMainController.ScreenFadeMask(Color.clear, 0.3f);
    }

    public void ProcessBackEvent()
    {
        OnPopupOutsideClicked(false);
    }

    /// <summary>
    /// for photo preview panel
    /// </summary>
    void DisappearMove()
    {
        // Needs a scene object named DisappearTopRight. The popup is reparented under a new pivot
        // at that point, so scaling the pivot down to 0.01 over 0.4 seconds shrinks the popup
        // toward that corner.
        GameObject topRight = GameObject.Find("DisappearTopRight");
        Vector3 topRightPos = topRight.transform.TransformPoint(Vector3.zero);
        GameObject copyTopRight = new GameObject("topRight");
        mRemoveObject = copyTopRight;
        copyTopRight.transform.position = topRightPos;
        mPreviewPopup.transform.parent = copyTopRight.transform;
        // Frees the shared popup slot right away instead of waiting for the coroutine's teardown.
        mMainController.ScreenPopupIsShowing = false;
        // iTween calls OnPopupDisappear on this GameObject by method name, so renaming that method
        // would stop the flag from being cleared.
        iTween.ScaleTo(copyTopRight, iTween.Hash(
            "scale", new Vector3(0.01f, 0.01f, 0.01f),
            "time", 0.4f,
            "easetype", iTween.EaseType.easeInSine,
            "oncomplete", "OnPopupDisappear",
            "oncompletetarget", gameObject
            ));
    }

    void OnPopupDisappear()
    {
        //reset button process
        isProcessSave = false;
        mPreviewPopupIsShowing = false;
        // Destroying the pivot also destroys the popup that was reparented under it.
        Destroy(mRemoveObject);
    }

    void OnSaveFailed()
    {
        // If the failure arrives before the coroutine finishes, onScreenshotProcessFinished
        // reports false.
        isSavePhoto = false;
    }

    #endregion

}
