using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Prime31;
using RenreRia.GlobalCommon;
using TabTale.Plugins.PSDK;

/// <summary>
/// The game's bridge to the platform: store kit (PSDK billing), native alerts, local
/// notifications, the back key, web cams, the photo album and the parents / terms pages.
/// One instance, created on first use on its own GameObject and kept across scenes.
/// </summary>
[AddComponentMenu("Game/Global/Plugin Manager")]
public class GamePluginManager : MonoBehaviour
{
    /// <summary>
    /// Called when saving to the photo album failed.
    /// </summary>
    public delegate void FailedEvent();

    #region Singleton
    private static GamePluginManager mShareManager;

    public static GamePluginManager ShareManager
    {
        get
        {
            // A destroyed manager compares equal to null, so a new one is made in its place.
            if (mShareManager == null)
            {
                GameObject managerObj = new GameObject("GamePluginManager");
                DontDestroyOnLoad(managerObj);
                mShareManager = managerObj.AddComponent<GamePluginManager>();
            }
            return mShareManager;
        }
    }
    #endregion

    #region App
    // Store product ids are this bundle id, "_" and the product's suffix,
    // e.g. "com.zenmenia.cocopuppy_fullversion".
    private const string mAppBundleIdentifier = "com.zenmenia.cocopuppy";

    // The Google Play licensing key of the app (Play Console); the build fills it in.
    private const string mAppPublicKey = "";

    // The parents and terms pages ship with the app.
    private const string mForParentsPage = "for_parents.html";
    private const string mTermsOfUsePage = "terms_of_use.html";

    // Album the screenshots are saved into.
    private const string mPhotoAlbumName = "Zenmenia";
    #endregion

    #region Data
    private bool mIsInited;

    // store kit
    private PsdkBilling mBilling;
    private bool mStoreProductInfoIsUpdated;
    private bool mStoreKitIsProcessing;

    // local notifications
    private bool mLocalNotificationsEnabled;
    #endregion

    #region UNITY_MB_METHODS
    void Awake()
    {
        // A second manager (e.g. one placed in a scene) removes itself.
        if (mShareManager != null && mShareManager != this)
        {
            Destroy(gameObject);
            return;
        }
        mShareManager = this;
    }

    void OnDestroy()
    {
        if (mShareManager == this)
        {
            mShareManager = null;
        }
    }

    /// <summary>
    /// Going to the background leaves reminders for the player; coming back drops them.
    /// </summary>
    void OnApplicationPause(bool pPause)
    {
        if (pPause)
        {
            ScheduleLocalNotifications();
        }
    }
    #endregion

    #region Common
    public void Init()
    {
        if (mIsInited)
        {
            return;
        }
        mIsInited = true;

        mBilling = PSDKMgr.Instance.GetBilling();
        if (mBilling != null)
        {
            mBilling.InitBilling();
        }
        mStoreProductInfoIsUpdated = false;
        mStoreKitIsProcessing = false;
    }

    /// <summary>
    /// Runs when the game quits: the reminders for the player's return are left behind.
    /// </summary>
    public void Clean()
    {
        ScheduleLocalNotifications();
        mStoreKitIsProcessing = false;
    }

    public static string AppPublicKey
    {
        get { return mAppPublicKey; }
    }

    public static string AppBundleIdentifier
    {
        get { return mAppBundleIdentifier; }
    }

    /// <summary>
    /// The Android back key arrives in Unity as Escape.
    /// </summary>
    public bool BackKeyIsTouched
    {
        get { return Input.GetKeyDown(KeyCode.Escape); }
    }

    public GameLanguage Language
    {
        get
        {
            switch (TallenorPlatformSpecialSettings.Language)
            {
                case TallenorLanguage.ChineseSimplified:
                    return GameLanguage.ChineseSimplified;
                case TallenorLanguage.Japanese:
                    return GameLanguage.Japanese;
                case TallenorLanguage.Korean:
                    return GameLanguage.Korean;
                case TallenorLanguage.ChineseTraditional:
                    return GameLanguage.ChineseTraditional;
            }
            return GameLanguage.English;
        }
    }

    public bool MapSceneAllowGesture
    {
        get { return true; }
    }

    /// <summary>
    /// Mobile memory is small, so unused assets are unloaded between scenes.
    /// </summary>
    public bool ShouldCleanAssetsAfterSceneExited
    {
        get { return true; }
    }

    /// <summary>
    /// Screenshots and camera pictures are taken at screen size.
    /// </summary>
    public float ScreenshotScaleRatio
    {
        get { return 1f; }
    }

    public void ShowForParents()
    {
        TallenorPlatformSpecialSettings.OpenUrl("file://" + Application.streamingAssetsPath + "/" + mForParentsPage);
    }

    public void ShowTermsOfUse()
    {
        TallenorPlatformSpecialSettings.OpenUrl("file://" + Application.streamingAssetsPath + "/" + mTermsOfUsePage);
    }
    #endregion

    #region Alert View
    /// <summary>
    /// A native alert (Etcetera); it stays up until the player answers it. Of two buttons the
    /// first, the cancel button, is Android's negative one. pFinishedAction gets true when the
    /// first (cancel) button was chosen or the alert was cancelled.
    /// </summary>
    public IEnumerator AlertViewShow(string pTitle, string pMessage, string pFirstButton, string pSecondButton = null, Action<bool> pFinishedAction = null)
    {
        string chosenButton = null;
        Action<string> onClicked = button => chosenButton = button;
        Action onCancelled = () => chosenButton = pFirstButton;
        EtceteraAndroidManager.alertButtonClickedEvent += onClicked;
        EtceteraAndroidManager.alertCancelledEvent += onCancelled;
        if (pSecondButton == null)
        {
            EtceteraAndroid.showAlert(pTitle, pMessage, pFirstButton);
        }
        else
        {
            EtceteraAndroid.showAlert(pTitle, pMessage, pSecondButton, pFirstButton);
        }

        while (chosenButton == null)
        {
            yield return null;
        }

        EtceteraAndroidManager.alertButtonClickedEvent -= onClicked;
        EtceteraAndroidManager.alertCancelledEvent -= onCancelled;
        if (pFinishedAction != null)
        {
            pFinishedAction(chosenButton == pFirstButton);
        }
    }
    #endregion

    #region Local Notifications
    // Reminders left when the player leaves: after 1, 3 and 7 days.
    private static readonly int[] mLocalNotificationDays = new int[] { 1, 3, 7 };
    private const string mLocalNotificationMessage = "txt_local_notification_comeback";

    /// <summary>
    /// The game is in front now, so pending reminders are dropped. A new record version also
    /// forgets what older versions had left.
    /// </summary>
    public void InitLocalNotifications(bool pRecordVersionIsChanged)
    {
        mLocalNotificationsEnabled = true;
        CleanLocalNotifications();
        if (pRecordVersionIsChanged)
        {
            Debug.Log("GamePluginManager->InitLocalNotifications: record version changed, notifications reset.");
        }
    }

    public void CleanLocalNotifications()
    {
        EtceteraAndroid.cancelAllNotifications();
    }

    /// <summary>
    /// The device shows each reminder on its day, the message as its title and ticker.
    /// Scheduling twice keeps one set.
    /// </summary>
    private void ScheduleLocalNotifications()
    {
        if (!mLocalNotificationsEnabled)
        {
            return;
        }
        CleanLocalNotifications();
        string message = Localization.Get(mLocalNotificationMessage);
        foreach (int days in mLocalNotificationDays)
        {
            EtceteraAndroid.scheduleNotification(days * 24L * 60 * 60, message, string.Empty, message, string.Empty);
        }
    }
    #endregion

    #region Store Kit
    public bool StoreKitIsSupported
    {
        get { return mBilling != null; }
    }

    public bool StoreKitCanRestore
    {
        get { return mBilling != null; }
    }

    public bool StoreKitShouldShowPrompt
    {
        get { return true; }
    }

    public bool StoreProductInfoIsUpdated
    {
        get { return mStoreProductInfoIsUpdated; }
    }

    /// <summary>
    /// Store id of a product: the bundle id and the product's suffix.
    /// </summary>
    public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
    {
        string suffix;
        switch (pProductId)
        {
            case GameStoreProductId.Unlock_All:
                suffix = ADStoreID.fullversion.ToString();
                break;
            case GameStoreProductId.SceneLimitation_Clinic:
                suffix = ADStoreID.doctor.ToString();
                break;
            case GameStoreProductId.SceneLimitation_Park:
                suffix = ADStoreID.park.ToString();
                break;
            case GameStoreProductId.SceneLimitation_Bath:
                suffix = ADStoreID.spa.ToString();
                break;
            case GameStoreProductId.SceneLimitation_Photo:
                suffix = ADStoreID.photobooth.ToString();
                break;
            case GameStoreProductId.SceneLimitation_Food_Dresses:
                suffix = ADStoreID.food_clothes.ToString();
                break;
            case GameStoreProductId.Unlock_Puppies:
                suffix = ADStoreID.allpuppies.ToString();
                break;
            default:
                // e.g. RemoveAds -> "removeads"
                suffix = pProductId.ToString().ToLower();
                break;
        }
        return mAppBundleIdentifier + "_" + suffix;
    }

    /// <summary>
    /// The billing service gives no prices, so the labels keep the texts of the store UI.
    /// </summary>
    public IEnumerator StoreKitUpdateProductInfos()
    {
        yield return null;
        mStoreProductInfoIsUpdated = StoreKitIsSupported;
        UpdateStoreProductItemPriceLabels();
    }

    /// <summary>
    /// One purchase at a time. A paid purchase is handed to GameData, which obtains the product's
    /// contents and saves; the callers then read IsContentsObtained.
    /// </summary>
    public IEnumerator StoreKitPurchaseProduct(string pProductBundleId)
    {
        if (mStoreKitIsProcessing || mBilling == null)
        {
            yield break;
        }
        mStoreKitIsProcessing = true;

        // The store answers on a later frame.
        yield return null;

        if (mBilling.Purchase(pProductBundleId))
        {
            GameData.SharedData.PurchaseStoreProduct(pProductBundleId);
            UpdateStoreProductItemPriceLabels();
        }
        else
        {
            Debug.Log("GamePluginManager->StoreKitPurchaseProduct: [" + pProductBundleId + "] not paid.");
        }

        mStoreKitIsProcessing = false;
    }

    /// <summary>
    /// Every product the store reports owned is obtained again.
    /// </summary>
    public IEnumerator StoreKitRestore()
    {
        if (mStoreKitIsProcessing || mBilling == null)
        {
            yield break;
        }
        mStoreKitIsProcessing = true;

        yield return null;

        List<string> restoredIds = mBilling.Restore();
        if (restoredIds != null)
        {
            foreach (string productId in restoredIds)
            {
                GameData.SharedData.PurchaseStoreProduct(productId);
            }
        }
        UpdateStoreProductItemPriceLabels();

        mStoreKitIsProcessing = false;
    }

    private void UpdateStoreProductItemPriceLabels()
    {
        GameMainController mainController = GameMainController.SharedController;
        if (mainController != null)
        {
            mainController.UpdateStoreProductItemPriceLabels();
        }
    }
    #endregion

    #region Web Camera
    /// <summary>
    /// The first camera facing the player, null when there is none.
    /// </summary>
    public string ForeWebCamDeviceName
    {
        get { return WebCamDeviceName(true); }
    }

    /// <summary>
    /// The first camera facing away from the player, null when there is none.
    /// </summary>
    public string BackWebCamDeviceName
    {
        get { return WebCamDeviceName(false); }
    }

    // Devices whose picture comes upside down; none known on this platform.
    public bool FrontFacingCameraIsReversed
    {
        get { return false; }
    }

    public bool BackFacingCameraIsReversed
    {
        get { return false; }
    }

    private string WebCamDeviceName(bool pIsFrontFacing)
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        foreach (WebCamDevice device in devices)
        {
            if (device.isFrontFacing == pIsFrontFacing)
            {
                return device.name;
            }
        }
        return null;
    }
    #endregion

    #region Photo Album
    /// <summary>
    /// Saves the image file at pImagePath into the photo album; pFailedEvent is called when the
    /// file can't be read or the album refuses it.
    /// </summary>
    public IEnumerator PhotoAlbumSaveImage(string pImagePath, FailedEvent pFailedEvent)
    {
        yield return new WaitForEndOfFrame();

        Texture2D image = NativeGallery.LoadImageAtPath(pImagePath, -1, false, false, false);
        if (image == null)
        {
            Debug.LogWarning("GamePluginManager->PhotoAlbumSaveImage: can NOT read " + pImagePath);
            if (pFailedEvent != null)
            {
                pFailedEvent();
            }
            yield break;
        }

        NativeGallery.Permission permission = NativeGallery.SaveImageToGallery(image, mPhotoAlbumName, "Puppy_{0}.png", null);
        Destroy(image);

        if (permission != NativeGallery.Permission.Granted)
        {
            Debug.LogWarning("GamePluginManager->PhotoAlbumSaveImage: album permission " + permission);
            if (pFailedEvent != null)
            {
                pFailedEvent();
            }
        }
    }

    /// <summary>
    /// Lets the player pick a picture from the album (pScreenPos anchors the picker where the
    /// platform shows it as a popover). pPickedAction is called once: with the picture, or with
    /// null when the player cancelled or the album is not allowed.
    /// </summary>
    public IEnumerator PhotoAlbumPickImage(Vector2 pScreenPos, Action<TallenorTextureRefData> pPickedAction)
    {
        bool isPicked = false;
        string pickedPath = null;

        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery(path =>
        {
            pickedPath = path;
            isPicked = true;
        }, string.Empty, "image/*");

        if (permission == NativeGallery.Permission.Granted)
        {
            while (!isPicked)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        TallenorTextureRefData textureData = null;
        if (!string.IsNullOrEmpty(pickedPath))
        {
            Texture2D texture = NativeGallery.LoadImageAtPath(pickedPath, -1, false, false, false);
            if (texture != null)
            {
                // The picture is loaded already; the reference data hands it out as its target
                // texture.
                textureData = new TallenorTextureRefData(TallenorPlatformSpecialSettings.LocalPathProtocalHeader + pickedPath, -1);
                textureData.targetTexture = texture;
            }
        }

        if (pPickedAction != null)
        {
            pPickedAction(textureData);
        }
    }
    #endregion
}
