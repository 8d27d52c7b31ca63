/*
 * Drives banner ads through CytarenSdk.Instance and keeps one instance that persists across scene
 * loads. Start makes one choice. If bigBanner is set and isShowBigBanner is on, it shows the big
 * banner; otherwise it shows the small banner at bannerType. Separately, it preloads a big banner
 * when isLoadBigBanner is set. Showing the big banner closes the small one, activates bigBanner,
 * and reveals closeButton after three seconds. Clicking close hides the banner and requests a new
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SdkManager : MonoBehaviour
{
    /// <summary>
    /// 单例（不销毁）
    /// </summary>
    public static SdkManager Instance;

    /// <summary>
    /// 是否在场景出现时显示大banner
    /// </summary>
    public bool isShowBigBanner;

    /// <summary>
    /// 是否加载小banner
    /// </summary>
    public bool isShowSmallBanner;

    /// <summary>
    /// 是否在场景加载时提前加载大banner
    /// </summary>
    public bool isLoadBigBanner;

    /// <summary>
    /// 小banner位置
    /// </summary>
    public SmallBannerType bannerType;

    /// <summary>
    /// 大banner对象
    /// </summary>
    public GameObject bigBanner;

    /// <summary>
    /// 大banner关闭按钮对象
    /// </summary>
    public GameObject closeButton;

    private void Awake()
    {
        if (Instance != null)
        {
            // Destroy(this) removes only this component, so the duplicate's GameObject and its
            // other components remain.
            Destroy(this);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void Start()
    {
        
        // Big and small banners are exclusive at start: isShowSmallBanner is read only when the
        // big-banner branch is skipped.
        if (bigBanner != null && isShowBigBanner)
        {
            OnInMainSceneShowBigBanner();
        }
        else if (isShowSmallBanner)
        {
            ShowBanner(bannerType);
        }

        if (isLoadBigBanner)
        {
            CytarenSdk.Instance.LoadBigNativeNormal();
        }
    }


    /// <summary>
    /// 显示小banner
    /// </summary>
    /// <param name="bannerType"></param>
    public void ShowBanner(SmallBannerType bannerType)
    {
        Debug.Log("展示小banner");
        // Only Top and Bottom trigger an SDK call; any other value does nothing beyond the log.
        switch (bannerType)
        {
            case SmallBannerType.Top:
                CytarenSdk.Instance.ShowBannerTop();
                break;
            case SmallBannerType.Bottom:
                CytarenSdk.Instance.ShowBannerBottom();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 展示大banner
    /// </summary>
    private void ShowBigBanner()
    {
        CytarenSdk.Instance.ShowBigNativeBottom();
    }

    /// <summary>
    /// 关闭小banner
    /// </summary>
    public void CloseSmallBanner()
    {
        CytarenSdk.Instance.CloseBanner();
    }

    /// <summary>
    /// 关闭大banner
    /// </summary>
    private void CloseBigBanner()
    {
        CytarenSdk.Instance.CloseBigNative();
    }

    /// <summary>
    /// 在场景出现时展示大banner
    /// </summary>
    public void OnInMainSceneShowBigBanner()
    {
        if (bigBanner != null)
        {
            Debug.Log("<color=red> 展示大banner，关闭小banner</color>");
            CloseSmallBanner();
            ShowBigBanner();
            bigBanner.SetActive(true);
            // closeButton must be assigned; it starts hidden and the coroutine re-enables it after
            // three seconds.
            closeButton.SetActive(false);
            StartCoroutine(ShowCloseButton());
        }
        else
        {
            Debug.Log("<color=red>bigBanner为空，无法加载</color>");
        }
    }

    /// <summary>
    /// 点击关闭大banner
    /// </summary>
    public void OnClickCloseBigbanner()
    {
        CloseBigBanner();
        bigBanner.SetActive(false);
        Debug.Log("关闭大banner，重新加载");
        // Requests a new big banner load right after closing, the same call Start makes when
        // isLoadBigBanner is set.
        CytarenSdk.Instance.LoadBigNativeNormal();
    }

    /// <summary>
    /// 显示关闭按钮
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowCloseButton()
    {
        // If this GameObject is deactivated before the wait ends, the coroutine stops and the
        // close button stays hidden.
        yield return new WaitForSeconds(3);
        closeButton.SetActive(true);
    }

}
