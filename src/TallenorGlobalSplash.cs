/*
 * Runs the launch scene. Start sizes a background texture to fill the screen, then a coroutine
 * downloads the expansion on Google Play, plays the splash movie where the platform supports
 * video, and loads scene 1. OnDestroy unloads the background texture.
 */
using RenreRia.GlobalCommon;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 基础设置场景，包括：
/// 1. 显示背景图片.
/// 2. 下载扩展包.
/// 3. 显示AppLaunch视频.
/// 4. 跳转下一个场景.
/// </summary>
public class TallenorGlobalSplash : MonoBehaviour
{
    /// <summary>
    /// 背景纹理资源名称.
    /// </summary>
    public string bgResourceName = "texture_fade_white";

    /// <summary>
    /// AppLaunch视频地址，相对于StreamingAssets路径.
    /// </summary>
    public string videoPath = "videos/splash.mp4";

    /// <summary>
    /// 全局背景图片纹理组件.
    /// </summary>
    UITexture mBgUiTexture;

    void Start()
    {
        InitUI();
        StartCoroutine(ShowSplash());
    }

    void OnDestroy()
    {
        CleanUI();
    }

    //下载扩展包，播放闪屏视频，跳转下一个场景
    IEnumerator ShowSplash()
    {
        if (TallenorPlatformSpecialSettings.Platform == TallenorPlatform.GooglePlay)
        {
            bool downloadResult = false;
            // The coroutine waits until the download reports a result through the callback. A
            // false result quits the application instead of loading the next scene.
            yield return StartCoroutine(TallenorPlatformSpecialSettings.DownloadExpansion((pResult) =>
            {
                downloadResult = pResult;
            }));

            if (downloadResult == false)
            {
                Application.Quit();
                yield break;
            }
        }

        if (TallenorPlatformSpecialSettings.IsVideoSupported)
        {
            // These two end-of-frame waits let two frames finish before the full-screen movie
            // starts.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // An empty path skips the movie and goes straight to the next scene.
            if (!string.IsNullOrEmpty(videoPath))
            {
                Handheld.PlayFullScreenMovie(videoPath, Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            }
        }

        // Loads scene 1 by build index, so the order of scenes in the build settings decides which
        // scene follows.
        SceneManager.LoadScene(1);
    }

    void InitUI()
    {
        // 背景图片
        mBgUiTexture = GetComponentInChildren<UITexture>();
        if (mBgUiTexture == null)
        {
            return;
        }
        // The widget is first set to the full screen size. The uvRect below then crops the texture
        // so that it fills the screen without stretching.
        mBgUiTexture.width = Screen.width;
        mBgUiTexture.height = Screen.height;
        mBgUiTexture.transform.localScale = Vector3.one;
        Texture2D uiTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture2D>(bgResourceName);
        if (uiTexture == null) { return; }
        mBgUiTexture.mainTexture = uiTexture;

        float uiRatio = Mathf.Abs((float)mBgUiTexture.width / (float)mBgUiTexture.height);
        float uiTextRatio = (float)uiTexture.width / (float)uiTexture.height;
        // For a 1080×1920 screen (ratio 0.5625) and a 1024×1024 texture (ratio 1), the else branch
        // gives uvWidth 0.5625 and an x offset of 0.21875, which crops the sides evenly. A screen
        // wider than the texture crops the top and bottom in the same way.
        if (uiRatio > uiTextRatio)
        {
            float uvHeight = uiTextRatio / uiRatio;
            mBgUiTexture.uvRect = new Rect(0, (1.0f - uvHeight) / 2, 1, uvHeight);
        }
        else
        {
            float uvWidth = uiRatio / uiTextRatio;
            mBgUiTexture.uvRect = new Rect((1.0f - uvWidth) / 2, 0, uvWidth, 1);
        }
    }

    void CleanUI()
    {
        if (mBgUiTexture == null)
        {
            return;
        }
        
        Texture mainTexture = mBgUiTexture.mainTexture;
        // The widget's reference is cleared before the asset is unloaded, so it does not keep
        // pointing at an unloaded texture.
        mBgUiTexture.mainTexture = null;
        Resources.UnloadAsset(mainTexture);
    }
}
