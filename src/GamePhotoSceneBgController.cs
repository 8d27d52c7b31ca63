/*
 * Drives the background of a photo scene as a horizontal strip of image tiles, plus a live camera
 * feed. setPrefab must run first, then InitFirstImageBackground builds a circular ring of
 * background assets and the centred tile, and InitPreloadedImageBackground adds neighbour tiles on
 * each side. Drags, swipes and SelectNextImage build up a pending step count and a distance
 * offset. AutoAlignImageBackground turns the pending steps into tile recycling, then eases the
 * offset back to zero. The camera side uses a separate tile, flipped through SwitchCamera and
 * PrepareNextWebCamTexture. StartOpenCamera is a second, independent toggle that paints a raw feed
 * onto an existing image tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// State is shared between several coroutines without locking. They all run on Unity's main thread,
/// so their interleaving is decided only by where each one yields a frame.
/// </summary>
internal class GamePhotoSceneBgController : MonoBehaviour
{
    /// <summary>
    /// Feed owned by the StartOpenCamera/OpenCamera toggle and paused or resumed by
    /// OnApplicationPause. It is separate from mCurrWebCamTexture, which the camera tile uses.
    /// </summary>
    private WebCamTexture webCamTexture;
    /// <summary>
    /// Texture the chosen tile showed before StartOpenCamera replaced it with the feed. It is
    /// written back when the toggle closes.
    /// </summary>
    public Texture cameraTexture;
    /// <summary>
    /// True means the next StartOpenCamera call opens the feed, and false means it closes it.
    /// </summary>
    private bool isOpenCamera = true;
    /// <summary>
    /// Set once cameraTexture and cameraTexObject have been captured, so repeated opens don't
    /// capture the feed itself as the texture to restore.
    /// </summary>
    private bool isSaveTexBeforeOpenCamera = false;
    private Coroutine coroutineOpenCamera;
    /// <summary>
    /// Tile whose texture is restored when the camera toggle closes. It is chosen by
    /// GetDogBackTexture at the first open.
    /// </summary>
    private GameObject cameraTexObject;

    #region 背景模式
    public enum BackgroundMode
    {
        Non = 0,
        ImageMode = 1,
        CameraMode = 2,
        ModeSwitch = 3,
    }
    private BackgroundMode mBackgroundMode = BackgroundMode.Non;

    public BackgroundMode CurrBackgroundMode
    {
        get { return mBackgroundMode; }
        set { mBackgroundMode = value; }
    }

    #endregion

    #region 场景背景

    #region 背景图片
    private GameObject sceneBackgroundObjectPrefab;
    private Transform mBackgroundRootTrans;
    /// <summary>
    /// Ring of background assets, kept in the bundle dictionary's enumeration order. The next/prev
    /// helpers wrap at both ends, so walking never runs off the list.
    /// </summary>
    private LinkedList<TallenorAssetRefData> mImageBackgroundAssetDatas;       //场景背景图组
    /// <summary>
    /// On-screen tiles ordered left to right. After preloading there are 2 ×
    /// imageBackgroundPreloadedMaxCountPreSide + 1 of them, with the current tile in the middle.
    /// </summary>
    private LinkedList<SceneImageBackground> mShowedImageBackgrounds;
    /// <summary>
    /// The node of mShowedImageBackgrounds that counts as the selected tile. AutoAddTexture moves
    /// it one node per step.
    /// </summary>
    private LinkedListNode<SceneImageBackground> mCurrImageBackgroundNode;
    /// <summary>
    /// Cached transform of the selected tile. It must be updated whenever mCurrImageBackgroundNode
    /// changes, as AutoAddTexture does.
    /// </summary>
    private Transform mCurrImageBackgroundTrans;

    /// <summary>
    /// Must be called before InitFirstImageBackground and InitCameraBackground, because both
    /// instantiate this prefab under this root.
    /// </summary>
    public void setPrefab(GameObject pSceneBackgroundObjectPrefab, Transform pBackgroundRootTrans)
    {
        sceneBackgroundObjectPrefab = pSceneBackgroundObjectPrefab;
        mBackgroundRootTrans = pBackgroundRootTrans;
    }

    /// <summary>
    /// Fills the ring from the bundle cache and picks the starting entry. It builds only the centre
    /// tile and leaves it hidden, so InitPreloadedImageBackground must follow to show it and add
    /// neighbours.
    /// </summary>
    public void InitFirstImageBackground()
    {
        Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> bundleCache = TallenorDressAssetManager.SharedManager.BackgroundBundleDatas;
        //--------- 随机挑选优先背景 ---------
        string[] priorityBackgroundNames = TallenorDressController.SharedController.DressPriorityBackgroundNames;
        string targetBackgroundName = null;
        int randomIndex = 0;
        if (priorityBackgroundNames != null && priorityBackgroundNames.Length > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so any priority name
            // from index 0 to Length-1 can be picked.
            targetBackgroundName = priorityBackgroundNames[UnityEngine.Random.Range(0, priorityBackgroundNames.Length)];
        }

        // A random index is used only when no priority name was picked. If a priority name matches
        // no key, the first entry of the ring is used instead.
        if (targetBackgroundName == null)
        {
            randomIndex = UnityEngine.Random.Range(0, bundleCache.Count);
        }

        // Stays null when the priority name matches no key. The fallback after the loop then takes
        // the ring's first entry.
        LinkedListNode<TallenorAssetRefData> targetBackgroundAssetDataNode = null;
        mImageBackgroundAssetDatas = new LinkedList<TallenorAssetRefData>();
        foreach (var cachePairs in bundleCache)
        {
            var currAssetDataNode = new LinkedListNode<TallenorAssetRefData>(cachePairs.Value);
            mImageBackgroundAssetDatas.AddLast(currAssetDataNode);

            if (targetBackgroundName != null)
            {
                if (cachePairs.Key == targetBackgroundName)
                {
                    // Dictionary keys are unique, so at most one node can match here.
                    targetBackgroundAssetDataNode = currAssetDataNode;
                }
            }
            else
            {
                // Countdown selection: with randomIndex 2, the first two entries see 2 and 1, and
                // the third sees 0 and is picked. After that the counter is negative and never
                // matches again.
                if (randomIndex == 0)                                          //随机索引计数
                {
                    targetBackgroundAssetDataNode = currAssetDataNode;      //背景图
                }
                randomIndex--;
            }
        }

        if (targetBackgroundAssetDataNode == null)
        {
            targetBackgroundAssetDataNode = mImageBackgroundAssetDatas.First;
        }
        // The centre tile gets depth 0, while the neighbour tiles made later get -1.
        SceneImageBackground targetSceneBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, targetBackgroundAssetDataNode, 0, true);
        mCurrImageBackgroundNode = new LinkedListNode<SceneImageBackground>(targetSceneBackground);
        mShowedImageBackgrounds = new LinkedList<SceneImageBackground>();
        mShowedImageBackgrounds.AddLast(mCurrImageBackgroundNode);
        mCurrImageBackgroundTrans = targetSceneBackground.UiBackground.transform;
        // Kept hidden until InitPreloadedImageBackground normalises its UV rect and activates it.
        mCurrImageBackgroundTrans.gameObject.SetActive(false);

        // Clamps a negative per-side count to 0, so the preload loops and limit maths see a valid
        // count.
        if (imageBackgroundPreloadedMaxCountPreSide < 0)
        {
            imageBackgroundPreloadedMaxCountPreSide = 0;
        }
        // Distance between neighbouring tile centres in local units. It is also the size of one
        // scroll step in every gesture handler.
        mImageBackgroundSpacingX = 2.0f;
    }

    /// <summary>
    /// Shows the centre tile and builds imageBackgroundPreloadedMaxCountPreSide tiles on each side
    /// of it, placed one spacing apart. It needs InitFirstImageBackground to have run, and it is
    /// called again by SwitchToImageMode.
    /// </summary>
    public void InitPreloadedImageBackground()
    {
        TallenorGlobalDefs.NormalizeUITextureUVRect(mCurrImageBackgroundNode.Value.UiBackground, true);
        mCurrImageBackgroundTrans.gameObject.SetActive(true);

        Vector3 tilePos = mCurrImageBackgroundTrans.localPosition;
        // The limits sit just inside one spacing beyond the outermost tiles. For example, a centre
        // at x 0 with one tile per side and spacing 2 gives -3.9995 and 3.9995.
        mFirstImageBackgroundLimitPosX = tilePos.x - mImageBackgroundSpacingX * (imageBackgroundPreloadedMaxCountPreSide + 1) + 0.0005f;
        mLastImageBackgroundLimitPosX = tilePos.x + mImageBackgroundSpacingX * (imageBackgroundPreloadedMaxCountPreSide + 1) - 0.0005f;

        for (int i = 0; i < imageBackgroundPreloadedMaxCountPreSide; i++)
        {
            // Each pass reads the current leftmost tile, so successive tiles walk further back
            // through the ring. With fewer ring entries than tiles, entries wrap and repeat.
            LinkedListNode<TallenorAssetRefData> prevAssetDataNode = GetPrevImageAssetDataNode(mShowedImageBackgrounds.First.Value.LinkedAssetDataNode);
            SceneImageBackground prevSceneBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, prevAssetDataNode, -1, true);
            tilePos.x -= mImageBackgroundSpacingX;
            prevSceneBackground.UiBackground.transform.localPosition = tilePos;
            mShowedImageBackgrounds.AddFirst(new LinkedListNode<SceneImageBackground>(prevSceneBackground));
        }

        // The left-hand loop moved tilePos leftwards, so it is reset to the centre before the
        // right-hand loop starts.
        tilePos = mCurrImageBackgroundTrans.localPosition;
        for (int i = 0; i < imageBackgroundPreloadedMaxCountPreSide; i++)
        {
            LinkedListNode<TallenorAssetRefData> nextAssetDataNode = GetNextImageAssetDataNode(mShowedImageBackgrounds.Last.Value.LinkedAssetDataNode);
            SceneImageBackground nextSceneBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, nextAssetDataNode, -1, true);
            tilePos.x += mImageBackgroundSpacingX;
            nextSceneBackground.UiBackground.transform.localPosition = tilePos;
            mShowedImageBackgrounds.AddLast(new LinkedListNode<SceneImageBackground>(nextSceneBackground));
        }

        // Clears any scroll state left over from an earlier session, so alignment starts from a
        // settled strip.
        mImageBackgroundScrolledTime = 0;
        mImageBackgroundScrollTargetDistance = 0;
        mImageBackgroundScrolledDistance = 0.0f;
    }

    /// <summary>
    /// Reverses InitPreloadedImageBackground. It destroys every tile except the selected one and
    /// hides that tile, so a later InitPreloadedImageBackground can rebuild the strip around it.
    /// </summary>
    public void CleanPreloadedImageBackground()
    {
        if (mShowedImageBackgrounds != null)
        {
            LinkedListNode<SceneImageBackground> iterSceneBackgroundNode = mShowedImageBackgrounds.First;
            while (iterSceneBackgroundNode != null)
            {
                if (iterSceneBackgroundNode == mCurrImageBackgroundNode)
                {
                    iterSceneBackgroundNode = iterSceneBackgroundNode.Next;
                    continue;
                }

                SceneImageBackground currSceneBackground = iterSceneBackgroundNode.Value;
                currSceneBackground.CleanBackground();
                if (currSceneBackground.UiBackground != null)
                {
                    GameObject.Destroy(currSceneBackground.UiBackground.gameObject);
                }
                // Next is read before Remove, because removing a node detaches it and clears its
                // links.
                LinkedListNode<SceneImageBackground> removeNode = iterSceneBackgroundNode;
                iterSceneBackgroundNode = iterSceneBackgroundNode.Next;
                mShowedImageBackgrounds.Remove(removeNode);
            }

            // The selected tile is kept but deactivated, and InitPreloadedImageBackground
            // reactivates it.
            mCurrImageBackgroundTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every tile, including the selected one, and drops the list. After this,
    /// MoveImagBackground returns early.
    /// </summary>
    public void CleanImageBackground()
    {
        if (mShowedImageBackgrounds != null)
        {
            for (LinkedListNode<SceneImageBackground> iterSceneBackgroundNode = mShowedImageBackgrounds.First; iterSceneBackgroundNode != null; iterSceneBackgroundNode = iterSceneBackgroundNode.Next)
            {
                SceneImageBackground currSceneBackground = iterSceneBackgroundNode.Value;
                currSceneBackground.CleanBackground();
                if (currSceneBackground.UiBackground != null)
                {
                    GameObject.Destroy(currSceneBackground.UiBackground.gameObject);
                }
            }

            mShowedImageBackgrounds.Clear();
            mShowedImageBackgrounds = null;
        }
    }

    /// <summary>
    /// Instantiates a tile under the background root and binds it to a ring node. The
    /// SceneImageBackground wrapper keeps that node as LinkedAssetDataNode.
    /// </summary>
    private SceneImageBackground GenerateImageBackground(GameObject pPrefab, LinkedListNode<TallenorAssetRefData> pAssetDataNode, int pDepth, bool pNormalizeScale)
    {
        var uiTexture = GenerateBackgroundUITexture(pPrefab, pDepth);
        return new SceneImageBackground(this, uiTexture, pAssetDataNode);
    }

    /// <summary>
    /// Shifts every tile by the same delta, so spacing between them is preserved while the strip
    /// slides.
    /// </summary>
    private void MoveImagBackground(Vector3 pDeltaPos)
    {
        if (mShowedImageBackgrounds == null)
        {
            return;
        }

        for (LinkedListNode<SceneImageBackground> iterSceneBackgroundNode = mShowedImageBackgrounds.First; iterSceneBackgroundNode != null; iterSceneBackgroundNode = iterSceneBackgroundNode.Next)
        {
            SceneImageBackground sceneBackground = iterSceneBackgroundNode.Value;
            sceneBackground.UiBackground.transform.localPosition += pDeltaPos;
        }
    }

    /// <summary>
    /// Wraps from the last ring entry back to the first, which makes the ring circular for forward
    /// steps.
    /// </summary>
    private LinkedListNode<TallenorAssetRefData> GetNextImageAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
    {
        if (pAssetDataNode.Next == null)
        {
            return mImageBackgroundAssetDatas.First;
        }
        else
        {
            return pAssetDataNode.Next;
        }
    }

    /// <summary>
    /// Wraps from the first ring entry to the last, which makes the ring circular for backward
    /// steps.
    /// </summary>
    private LinkedListNode<TallenorAssetRefData> GetPrevImageAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
    {
        if (pAssetDataNode.Previous == null)
        {
            return mImageBackgroundAssetDatas.Last;
        }
        else
        {
            return pAssetDataNode.Previous;
        }
    }

    /// <summary>
    /// Pending album texture read by SwitchAlbumImage after it stops waiting. It is cleared once it
    /// has been inserted into the ring.
    /// </summary>
    private TallenorTextureRefData mAlbumTextureData;
    /// <summary>
    /// Stops a second SwitchAlbumImage from running while one is waiting for the strip to stop.
    /// </summary>
    private bool mIsSwitchingAlbumTexture;

    /// <summary>
    /// 加载一张图片纹理
    /// </summary>
    /// <param name="pTextureData"></param>
    public void SetImage(TallenorTextureRefData pTextureData)
    {
        // A null texture is ignored, so any pending texture stays as it was.
        if (pTextureData == null)
        {
            return;
        }
        // Kept in a field rather than passed as an argument. If a switch is already waiting, the
        // new call's coroutine exits at the guard, but the waiting one reads this newer value, so
        // the latest texture wins.
        mAlbumTextureData = pTextureData;
        StartCoroutine(SwitchAlbumImage());
    }

    /// <summary>
    /// Inserts the album texture into the ring right after the selected tile's asset and shows it
    /// on the selected tile. Tiles to the left advance one entry to keep ring order. For example,
    /// ring A B C with tiles C, A, B becomes ring A P B C, and the tiles show A, P, B.
    /// </summary>
    private IEnumerator SwitchAlbumImage()
    {
        if (mAlbumTextureData == null)
        {
            yield break;
        }
        if (mIsSwitchingAlbumTexture)
        {
            yield break;
        }


        mIsSwitchingAlbumTexture = true;
        // Waits for alignment to finish, so the tile order and selected node can't change while
        // the assets are reassigned.
        while (mImageBackgroundIsMoving)
        {
            yield return new WaitForEndOfFrame();
        }

        SceneImageBackground targetSceneBackground = null;
        // The tiles must already exist, meaning InitFirstImageBackground has run and
        // CleanImageBackground has not.
        LinkedListNode<SceneImageBackground> targetSceneBackgroundNode = mShowedImageBackgrounds.First;
        while (targetSceneBackgroundNode != mCurrImageBackgroundNode)
        {
            targetSceneBackground = targetSceneBackgroundNode.Value;
            targetSceneBackground.SwitchLinkedAssetDataNode(GetNextImageAssetDataNode(targetSceneBackground.LinkedAssetDataNode));
            targetSceneBackgroundNode = targetSceneBackgroundNode.Next;
        }

        targetSceneBackground = mCurrImageBackgroundNode.Value;
        LinkedListNode<TallenorAssetRefData> currAssetDataNode = new LinkedListNode<TallenorAssetRefData>(mAlbumTextureData);
        mImageBackgroundAssetDatas.AddAfter(targetSceneBackground.LinkedAssetDataNode, currAssetDataNode);
        targetSceneBackground.SwitchLinkedAssetDataNode(currAssetDataNode);
        mAlbumTextureData = null;

        mIsSwitchingAlbumTexture = false;
        yield break;
    }

    /// <summary>
    /// 创建一个背景UITexture对象
    /// </summary>
    /// <param name="pPrefab"></param>
    /// <returns></returns>
    protected UITexture GenerateBackgroundUITexture(GameObject pPrefab, int pDepth)
    {
        // Returns null when instantiation fails or the prefab lacks a UITexture. Otherwise the
        // tile starts with no texture, the given depth and a 2×2 size.
        GameObject currBgObject = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, pPrefab);
        // The bool cast uses Unity's object truth test, which is also false for a destroyed
        // object.
        if (!(bool)currBgObject)
        {
            return null;
        }

        UITexture currBackgroundUiTexture = currBgObject.GetComponent<UITexture>();
        if (!(bool)currBackgroundUiTexture)
        {
            return null;
        }

        currBackgroundUiTexture.mainTexture = null;
        currBackgroundUiTexture.depth = pDepth;
        currBackgroundUiTexture.width = 2;
        currBackgroundUiTexture.height = 2;

        return currBackgroundUiTexture;
    }

    public void SelectNextImage(bool bNext)
    {
        // A press steps the ring one tile and slides it into place, as a swipe does; repeated
        // presses add up before the slide settles.
        mImageBackgroundScrollTotalTime = 2;
        // Restarts the easing clock, so the slide's lerp fraction counts from this press.
        mImageBackgroundScrolledTime = 0;
        if (bNext)
        {
            // For example, with spacing 2 the offset becomes +2. AutoAddTexture then moves the
            // selection one tile right, and alignment eases the offset from 2 back to 0, sliding
            // the strip left by one tile.
            mImageBackgroundScrolledDistance += mImageBackgroundSpacingX;
            m_addIndex++;
        }
        else
        {
            mImageBackgroundScrolledDistance -= mImageBackgroundSpacingX;
            m_addIndex--;
        }
        StartCoroutine(AutoAlignImageBackground());
    }


    /// <summary>
    /// Number of preloaded tiles on each side of the selected one, limited to 0–5 in the inspector.
    /// </summary>
    [Range(0, 5)]
    public int imageBackgroundPreloadedMaxCountPreSide = 1;
    public Shader backCameraShader;             //渲染后置相机的着色器
    public Shader frontCameraShader;            //渲染前置相机的着色器
    #region 持续滑动背景相关
    /// <summary>
    /// False while a finger drags. AutoAlignImageBackground holds its easing loop until this turns
    /// true again.
    /// </summary>
    private bool mAllowAutoAlignMove = true;
    /// <summary>
    /// Cleared once a drag has crossed half a tile and already counted a step, so the swipe that
    /// ends that drag does not count it again.
    /// </summary>
    private bool mGestureCanSwipe = true;
    private float mImageBackgroundSpacingX;
    /// <summary>
    /// Denominator of the easing fraction. Gestures and SelectNextImage set it to 2, and it is
    /// reset to 0 once alignment settles.
    /// </summary>
    private float mImageBackgroundScrollTotalTime;
    private float mImageBackgroundScrolledTime;
    /// <summary>
    /// Offset the strip eases toward. This class only ever sets it to 0.
    /// </summary>
    private float mImageBackgroundScrollTargetDistance;
    /// <summary>
    /// Signed offset of the selected tile from its aligned place, positive to the right. Drags add
    /// to it, and the step handlers add or remove one spacing.
    /// </summary>
    private float mImageBackgroundScrolledDistance;
    /// <summary>
    /// True while an AutoAlignImageBackground easing loop runs. It blocks SwitchAlbumImage and
    /// keeps further alignment calls from starting a second loop.
    /// </summary>
    private bool mImageBackgroundIsMoving;

    private float mFirstImageBackgroundLimitPosX;
    private float mLastImageBackgroundLimitPosX;
    #endregion
    #endregion
    #endregion

    #region 辅助方法
    private bool mAlbumPictureIsProcessing;
    public bool AlbumPictureIsProcessing
    {
        get { return mAlbumPictureIsProcessing; }
        set { mAlbumPictureIsProcessing = value; }
    }
    #endregion

    #region 客户端的方法（含访问器）
    public Transform CurrImageBackgroundTrans
    {
        get { return mCurrImageBackgroundTrans; }
    }
    #endregion


    #region 相机背景
    /// <summary>
    /// mCurrWebCamTexture feeds the camera tile. mNextWebCamTexture is built by
    /// PrepareNextWebCamTexture and handed over by SwitchCamera.
    /// </summary>
    private WebCamTexture mCurrWebCamTexture, mNextWebCamTexture;
    /// <summary>
    /// Set by PrepareNextWebCamTexture when its texture is playing at a usable size, or is null.
    /// SwitchCamera polls it.
    /// </summary>
    private bool mNextWebCameraTextureIsReady;
    private bool mCurrIsForeCamera;
    /// <summary>
    /// Orientation last applied to the camera tile's scale. Setting it to Unknown forces
    /// UpdateCameraBackgroundTextureDirection to apply the scale again.
    /// </summary>
    private ScreenOrientation mCurrScreenOrientation;
    private UITexture mCameraBackground;
    private Transform mCameraBackgroundTrans;
    public Transform CurrCameraBackgroundTrans
    {
        get { return mCameraBackgroundTrans; }
    }

    /// <summary>
    /// Creates the camera tile at depth 0 with no feed. The fore flag is set to true when a back
    /// device name exists, so the first SwitchCamera, which prepares the opposite side, opens the
    /// back camera.
    /// </summary>
    public void InitCameraBackground()
    {
        mCameraBackground = GenerateBackgroundUITexture(sceneBackgroundObjectPrefab, 0);
        mCameraBackgroundTrans = mCameraBackground.transform;

        mCurrWebCamTexture = null;
        mNextWebCamTexture = null;
        mCurrIsForeCamera = GamePluginManager.ShareManager.BackWebCamDeviceName != null;
        mCurrScreenOrientation = ScreenOrientation.Unknown;
    }

    /// <summary>
    /// Stops each feed before destroying it and nulls every reference, so a later
    /// InitCameraBackground starts clean.
    /// </summary>
    public void CleanCameraBackground()
    {
        if (mCameraBackground != null)
        {
            GameObject.Destroy(mCameraBackground.gameObject);
            mCameraBackground = null;
            mCameraBackgroundTrans = null;
        }

        if (mCurrWebCamTexture != null)
        {
            mCurrWebCamTexture.Stop();
            GameObject.Destroy(mCurrWebCamTexture);
            mCurrWebCamTexture = null;
        }

        if (mNextWebCamTexture != null)
        {
            mNextWebCamTexture.Stop();
            GameObject.Destroy(mNextWebCamTexture);
            mNextWebCamTexture = null;
        }
    }

    /// <summary>
    /// Sorts the UITextures under the tagged root by local x, using a bubble sort, and returns the
    /// second from the left. With one tile per side, that is the centre tile. There must be at
    /// least two textures.
    /// </summary>
    private UITexture GetDogBackTexture()
    {
        Transform bgRoot = GameObject.FindWithTag("Scene_Background_Root").transform;
        UITexture[] BGImages = bgRoot.GetComponentsInChildren<UITexture>();
        for (int i = 0; i < BGImages.Length - 1; i++)
        {
            for (int j = 0; j < BGImages.Length - 1 - i; j++)
            {
                if (BGImages[j].transform.localPosition.x > BGImages[j + 1].transform.localPosition.x)
                {
                    UITexture temp = BGImages[j];
                    BGImages[j] = BGImages[j + 1];
                    BGImages[j + 1] = temp;
                }
            }
        }
        Debug.Log("BGImages[1]"+ BGImages[1].name);
        return BGImages[1];
    }
    /// <summary>
    /// Toggles the raw camera feed on the tile picked by GetDogBackTexture. The first open saves
    /// that tile and its texture. A close stops the feed and writes the saved texture back.
    /// </summary>
    public void StartOpenCamera()
    {
        if(!isSaveTexBeforeOpenCamera)
        {
            cameraTexture = GetDogBackTexture().mainTexture;
            cameraTexObject = GetDogBackTexture().gameObject;
            isSaveTexBeforeOpenCamera = true;
        }
        if (isOpenCamera)
        {
            isOpenCamera = false;
            // Started by name so that the StopCoroutine("OpenCamera") in the close branch can stop
            // it, because a string StopCoroutine only matches coroutines started by string.
            StartCoroutine("OpenCamera");
        }
        else
        {
            isSaveTexBeforeOpenCamera = false;
            isOpenCamera = true;
            StopCoroutine("OpenCamera");
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                GameObject.Destroy(webCamTexture);
                webCamTexture = null;
            }
            cameraTexObject.GetComponent<UITexture>().mainTexture = cameraTexture;
        }
    }
    /// <summary>
    /// Requests webcam permission, waits until a device is listed, and plays the first device at
    /// the screen's long side by short side, at 30 fps. For example, a 1080×1920 portrait screen
    /// requests 1920×1080.
    /// </summary>
    public IEnumerator OpenCamera()
    {
        int maxl = Screen.width;
        if (Screen.height > Screen.width)
        {
            maxl = Screen.height;
        }
        // Yielding the request's AsyncOperation suspends until the user has answered the
        // permission prompt.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                GameObject.Destroy(webCamTexture);
            }
            int count = 0;
            // Polls once per frame until the device list is non-empty.
            while (WebCamTexture.devices.Length <= 0)
            {
                yield return new WaitForEndOfFrame();
                count++;
            }
            WebCamDevice[] devices = WebCamTexture.devices;
            if (WebCamTexture.devices.Length <= 0)
            {
                Debug.LogError("没有摄像头设备。。。");
            }
            else
            {
                string devicename = devices[0].name;
                this.webCamTexture = new WebCamTexture(devicename, maxl, (maxl == Screen.height) ? Screen.width : Screen.height, 30);
                webCamTexture.wrapMode = TextureWrapMode.Repeat;
                // GetDogBackTexture is evaluated again here, so the feed goes to whichever tile is
                // second from the left at this moment.
                if (GetDogBackTexture() != null)
                {
                    GetDogBackTexture().mainTexture = webCamTexture;
                }
                webCamTexture.Play();
            }
        }
        else
        {
            Debug.LogError("未获得读取摄像头权限");
        }
    }

    /// <summary>
    /// Unity calls this on pause and resume. Only the toggle's feed is paused and replayed here,
    /// not mCurrWebCamTexture.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (webCamTexture != null)
        {
            if (pause)
            {
                webCamTexture.Pause();
            }
            else
            {
                webCamTexture.Play();
            }
        }
    }

    /// <summary>
    /// Both a back and a fore device name must be non-empty for switching to be offered.
    /// </summary>
    public bool CanSwitchCamera
    {
        get { return !string.IsNullOrEmpty(GamePluginManager.ShareManager.BackWebCamDeviceName) && !string.IsNullOrEmpty(GamePluginManager.ShareManager.ForeWebCamDeviceName); ; }
    }

    /// <summary>
    /// Flips the camera tile about x. The first half turns the old feed edge-on and drops it, then
    /// the other side's feed is attached and the second half turns it face-on. pIsForced skips the
    /// first half and the switch check, so it can open a feed when none is showing.
    /// mCameraIsSwitching stays true for the whole run.
    /// </summary>
    public IEnumerator SwitchCamera(float pDuration, bool pIsForced = false)
    {
        mCameraIsSwitching = true;

        if (CanSwitchCamera || pIsForced)
        {
            Vector3 eulerAngle = Vector3.zero;
            Vector3 targetEulerAngle = Vector3.zero;
            Vector3 middleEulerAngle = Vector3.zero;
            middleEulerAngle.x = 90.0f;
            // Off iOS, a fore camera turns 180 → 90 → 0 and a back camera turns 0 → 90 → 180.
            if (mCurrIsForeCamera)
            {
                eulerAngle.x = 180.0f;
            }
            else
            {
                targetEulerAngle.x = 180.0f;
            }

            // On iOS, the fore camera turns 0 → -90 → 180 and the back camera turns 180 → -90 → 0.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (mCurrIsForeCamera)
                {
                    eulerAngle.x = 0;
                    middleEulerAngle.x = -90;
                    targetEulerAngle.x = 180;
                }
                else
                {
                    eulerAngle.x = 180;
                    targetEulerAngle.x = 0;
                    middleEulerAngle.x = -90;
                }
            }

            if (!pIsForced)
            {
                if (mCurrWebCamTexture != null)
                {
                    mCurrWebCamTexture.Pause();
                }
                yield return StartCoroutine(RotateBackground(mCameraBackgroundTrans, pDuration / 2.0f, eulerAngle, middleEulerAngle));
                // The texture is cleared at the edge-on point, so the old frame is not seen on the
                // second half of the turn.
                mCameraBackground.mainTexture = null;

                if (mCurrWebCamTexture != null)
                {
                    mCurrWebCamTexture.Stop();
                    GameObject.Destroy(mCurrWebCamTexture);
                    mCurrWebCamTexture = null;
                }
            }
           

            // Runs as its own coroutine and is polled through mNextWebCameraTextureIsReady.
            StartCoroutine(PrepareNextWebCamTexture(!mCurrIsForeCamera));
            while (!mNextWebCameraTextureIsReady)
            {
                yield return new WaitForEndOfFrame();
            }
            if (mNextWebCamTexture)
            {
                Debug.Log("Switching webcamtexture rotationangle is:" + mNextWebCamTexture.videoRotationAngle + "Switching webcamtexture VerticallyMirrored is:" + mNextWebCamTexture.videoVerticallyMirrored);
            }
            mCurrIsForeCamera = !mCurrIsForeCamera;
            // The new feed needs its scale worked out again, so the cached orientation is
            // invalidated.
            mCurrScreenOrientation = ScreenOrientation.Unknown;
            mCurrWebCamTexture = mNextWebCamTexture;
            if (mCurrWebCamTexture != null)
            {
                mCurrWebCamTexture.Stop();
            }

            // The shader follows the new side, and on iOS the pairing is the other way round.
            mCameraBackground.shader = mCurrIsForeCamera ? frontCameraShader : backCameraShader;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                mCameraBackground.shader = mCurrIsForeCamera ? backCameraShader : frontCameraShader;
            }

            if (mCurrWebCamTexture != null)
            {
                mCameraBackground.mainTexture = mCurrWebCamTexture;
                // The UV rect is normalised only after the webcam texture is assigned.
                TallenorGlobalDefs.NormalizeUITextureUVRect(mCameraBackground, true);
            }

            if (mCurrWebCamTexture != null)
            {
                mCurrWebCamTexture.Play();
            }


            yield return StartCoroutine(RotateBackground(mCameraBackgroundTrans, pDuration / 2.0f, middleEulerAngle, targetEulerAngle));
            if (mCurrWebCamTexture)
            {
                Debug.Log("After Switching webcamtexture rotationangle is:" + mCurrWebCamTexture.videoRotationAngle + "After Switching webcamtexture VerticallyMirrored is:" + mCurrWebCamTexture.videoVerticallyMirrored);
            }
        }

        mCameraIsSwitching = false;
    }

    /// <summary>
    /// Builds and plays the feed for the requested side, sized from the screen times
    /// ScreenshotScaleRatio at 12 fps. For example, 1080×1920 at 0.5 gives 540×960. With no device
    /// name, it reports ready with a null texture.
    /// </summary>
    private IEnumerator PrepareNextWebCamTexture(bool pIsForeCamera)
    {
        mNextWebCameraTextureIsReady = false;

        mNextWebCamTexture = null;
        string webCamDeviceName = !pIsForeCamera ? GamePluginManager.ShareManager.BackWebCamDeviceName : GamePluginManager.ShareManager.ForeWebCamDeviceName;
        if (!string.IsNullOrEmpty(webCamDeviceName))
        {
            float screenshotScaleRatio = GamePluginManager.ShareManager.ScreenshotScaleRatio;
            int requestedWidth = (int)(Screen.width * screenshotScaleRatio);
            int requestedHeight = (int)(Screen.height * screenshotScaleRatio);
            int requestedFPS = 12;
            mNextWebCamTexture = new WebCamTexture(webCamDeviceName, requestedWidth, requestedHeight, requestedFPS);
            Debug.LogWarning("WebCamTexture: fore-" + webCamDeviceName + "(" + pIsForeCamera + ")" + ", (" + requestedWidth + ", " + requestedHeight + ")" + ", fps-" + requestedFPS);
        }

        if (mNextWebCamTexture != null)
        {
            mNextWebCamTexture.Play();
            // Waits until the feed reports at least 64×64, so the texture is not handed over at a
            // small initial size.
            while (mNextWebCamTexture.width < 64 || mNextWebCamTexture.height < 64)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        mNextWebCameraTextureIsReady = true;
    }

    /// <summary>
    /// Turns only the x angle. Each frame lerps from the last angle with a growing fraction
    /// time/pDuration, so it closes in faster than linear: with pDuration 0.5 and 0.1 s frames, it
    /// covers 20% of the gap, then 40% of what remains. The final assignment makes the end angle
    /// exact.
    /// </summary>
    public IEnumerator RotateBackground(Transform pBackgroundTrans, float pDuration, Vector3 pFromEulerAngle, Vector3 pToEulerAngle)
    {
        pBackgroundTrans.localEulerAngles = pFromEulerAngle;
        float time = 0.0f;
        while (time < pDuration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            pFromEulerAngle.x = Mathf.LerpAngle(pFromEulerAngle.x, pToEulerAngle.x, time / pDuration);
            pBackgroundTrans.localEulerAngles = pFromEulerAngle;
        }
        pBackgroundTrans.localEulerAngles = pToEulerAngle;
    }

    /// <summary>
    /// Shows the image strip and turns the selected tile from pFromEulerAngle to pToEulerAngle.
    /// With needCleaned, the camera tile turns the other way at the same time and is destroyed when
    /// the turn ends, so InitCameraBackground must have run.
    /// </summary>
    public IEnumerator SwitchToImageMode(float pDuration, Vector3 pFromEulerAngle, Vector3 pToEulerAngle, bool needCleaned)
    {
        InitPreloadedImageBackground();
        Transform imageTransform = CurrImageBackgroundTrans;
        imageTransform.localEulerAngles = pFromEulerAngle;
        if (needCleaned)
        {
            Transform backgroundTrans = CurrCameraBackgroundTrans;
            backgroundTrans.localEulerAngles = pToEulerAngle;
            Vector3 cameraEulerAngles = pToEulerAngle;
            float time = 0.0f;
            while (time < pDuration)
            {
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
                pFromEulerAngle.x = Mathf.LerpAngle(pFromEulerAngle.x, pToEulerAngle.x, time / pDuration);
                // The camera angle is lerped from pToEulerAngle toward the image tile's current
                // angle, so the two tiles move in opposite directions during the turn.
                cameraEulerAngles.x = Mathf.LerpAngle(pToEulerAngle.x, pFromEulerAngle.x, time / pDuration);
                backgroundTrans.localEulerAngles = cameraEulerAngles;
                imageTransform.localEulerAngles = pFromEulerAngle;
            }
            backgroundTrans.localEulerAngles = pFromEulerAngle;
            imageTransform.localEulerAngles = pToEulerAngle;
            CleanCameraBackground();
        }
        else
        {
            float time = 0.0f;
            while (time < pDuration)
            {
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
                pFromEulerAngle.x = Mathf.LerpAngle(pFromEulerAngle.x, pToEulerAngle.x, time / pDuration);
                CurrImageBackgroundTrans.localEulerAngles = pFromEulerAngle;
            }
            CurrImageBackgroundTrans.localEulerAngles = pToEulerAngle;
        }
    }


    /// <summary>
    /// Does nothing unless the screen orientation has changed since the last call, so it can be
    /// called every frame.
    /// </summary>
    public void UpdateCameraBackgroundTextureDirection()
    {
        if (mCameraBackground == null)
        {
            return;
        }

        if (mCurrScreenOrientation == Screen.orientation)
        {
            return;
        }

        mCurrScreenOrientation = Screen.orientation;
        Debug.Log("DeviceOrientation: " + Input.deviceOrientation + ", ScreenOrientation: " + Screen.orientation);
        
        Vector3 scale = mCameraBackground.transform.localScale;
        // LandscapeRight negates both axes, which turns the tile 180° in its plane. Every other
        // orientation forces both axes positive, and Abs keeps the size unchanged.
        if (mCurrScreenOrientation == ScreenOrientation.LandscapeRight)
        {
            scale.x = -Mathf.Abs(scale.x);
            scale.y = -Mathf.Abs(scale.y);
        }
        else
        {
            scale.x = Mathf.Abs(scale.x);
            scale.y = Mathf.Abs(scale.y);
        }

        // A device flagged as reversed flips both axes again. For example, LandscapeRight with a
        // reversed front camera ends with both axes positive.
        if ((mCurrIsForeCamera && GamePluginManager.ShareManager.FrontFacingCameraIsReversed)
            || (!mCurrIsForeCamera && GamePluginManager.ShareManager.BackFacingCameraIsReversed))
        {
            scale.x = -scale.x;
            scale.y = -scale.y;
        }

        mCameraBackground.transform.localScale = scale;

        if (mCurrWebCamTexture)
        {
            Debug.Log("Rotation webcamtexture rotationangle is:" + mCurrWebCamTexture.videoRotationAngle + "Rotation webcamtexture VerticallyMirrored is:" + mCurrWebCamTexture.videoVerticallyMirrored);
        }
    }
    #endregion

    #region 场景互动
    /// <summary>
    /// Played when an alignment settles after at least one tile step.
    /// </summary>
    public AudioClip switchBackgroundAudio;
    /// <summary>
    /// Pending tile steps. A positive value moves the leftmost tile to the right end, and a
    /// negative value moves the rightmost tile to the left end. AutoAlignImageBackground drains it
    /// to 0.
    /// </summary>
    private int m_addIndex = 0;
    /// <summary>
    /// Decided by the latest AutoAlignImageBackground call. A later call with no pending step
    /// clears it before the running loop finishes.
    /// </summary>
    private bool m_bPlaySound = false;

    /// <summary>
    /// Holds any running alignment where it is and restarts the easing clock for the slide that
    /// follows the drag.
    /// </summary>
    public void OnGestureStartDrag()
    {
        mAllowAutoAlignMove = false;
        mGestureCanSwipe = true;
        mImageBackgroundScrolledTime = 0;
        mImageBackgroundScrollTotalTime = 2;
    }

    /// <summary>
    /// Moves the tiles with the finger. When the offset reaches half a spacing, it is wrapped by a
    /// full spacing and one step is queued. For example, with spacing 2 an offset of 1.2 becomes
    /// -0.8 and m_addIndex drops by 1, selecting the left neighbour.
    /// </summary>
    public void OnGestureDraging(Vector3 pHitPointOffset)
    {
        //横向移动背景
        mImageBackgroundScrolledDistance += pHitPointOffset.x;
        MoveImagBackground(pHitPointOffset);

        if (mImageBackgroundScrolledDistance >= mImageBackgroundSpacingX / 2)
        {
            mImageBackgroundScrolledDistance -= mImageBackgroundSpacingX;
            mGestureCanSwipe = false;
            m_addIndex--;
            Debug.Log("1-------------1 dis= " + mImageBackgroundScrolledDistance);
        }
        else if (mImageBackgroundScrolledDistance <= -mImageBackgroundSpacingX / 2)
        {
            mImageBackgroundScrolledDistance += mImageBackgroundSpacingX;
            mGestureCanSwipe = false;
            m_addIndex++;
            Debug.Log("2-------------2 dis= " + mImageBackgroundScrolledDistance);
        }
    }

    /// <summary>
    /// Lets alignment resume. If a loop is already easing, the new coroutine only applies the
    /// pending steps and exits, and the running loop takes up the new offset.
    /// </summary>
    public void OnGestureEndDrag()
    {
        mAllowAutoAlignMove = true;
        StartCoroutine(AutoAlignImageBackground());
    }

    /// <summary>
    /// If the drag already counted a step, this swipe is swallowed and swiping is re-armed.
    /// Otherwise a left swipe steps forward exactly like SelectNextImage(true).
    /// </summary>
    public void OnGestureSwip(Camera pMainCamera, SwipeGesture pSwipeGesture)
    {
        if (!mGestureCanSwipe)
        {
            mGestureCanSwipe = true;
            return;
        }

        if (pSwipeGesture.Direction == FingerGestures.SwipeDirection.Left)
        {
            mImageBackgroundScrolledDistance += mImageBackgroundSpacingX;
            m_addIndex++;
        }
        else
        {
            mImageBackgroundScrolledDistance -= mImageBackgroundSpacingX;
            m_addIndex--;
        }
        mImageBackgroundScrolledTime = 0;
        mImageBackgroundScrollTotalTime = 2;
        StartCoroutine(AutoAlignImageBackground());
    }

    /// <summary>
    /// 背景平移过后自动排序重新渲染纹理
    /// </summary>
    private void AutoAddTexture()
    {
        // Carries out one pending step without animation. The tile recycled to the far end takes
        // the next (or previous) ring asset after the tile it now sits beside, and the selection
        // moves one node toward it. With a single tile, the list is empty after removal, so the
        // tile is placed relative to itself and the selection stays.
        if (m_addIndex > 0)
        {
            var node = mShowedImageBackgrounds.First;
            mShowedImageBackgrounds.RemoveFirst();
            SceneImageBackground item = null;
            if (mShowedImageBackgrounds.Last == null)
            {
                item = node.Value;
            }
            else
            {
                item = mShowedImageBackgrounds.Last.Value;
            }
            Vector3 tilePos = item.UiBackground.transform.localPosition;
            tilePos.x += mImageBackgroundSpacingX;
            node.Value.SwitchLinkedAssetDataNode(GetNextImageAssetDataNode(item.LinkedAssetDataNode));
            node.Value.UiBackground.transform.localPosition = tilePos;
            mShowedImageBackgrounds.AddLast(node);

            // At the list's end there is no Next, so the selection stays where it is.
            if (mCurrImageBackgroundNode.Next != null)
            {
                mCurrImageBackgroundNode = mCurrImageBackgroundNode.Next;
                mCurrImageBackgroundTrans = mCurrImageBackgroundNode.Value.UiBackground.transform;
            }
        }
        else if (m_addIndex < 0)
        {
            var node = mShowedImageBackgrounds.Last;
            mShowedImageBackgrounds.RemoveLast();
            SceneImageBackground item = null;
            if (mShowedImageBackgrounds.First == null)
            {
                item = node.Value;
            }
            else
            {
                item = mShowedImageBackgrounds.First.Value;
            };
            Vector3 tilePos = item.UiBackground.transform.localPosition;
            tilePos.x -= mImageBackgroundSpacingX;
            node.Value.SwitchLinkedAssetDataNode(GetPrevImageAssetDataNode(item.LinkedAssetDataNode));
            node.Value.UiBackground.transform.localPosition = tilePos;
            mShowedImageBackgrounds.AddFirst(node);

            if (mCurrImageBackgroundNode.Previous != null)
            {
                mCurrImageBackgroundNode = mCurrImageBackgroundNode.Previous;
                mCurrImageBackgroundTrans = mCurrImageBackgroundNode.Value.UiBackground.transform;
            }
        }
    }

    /// <summary>
    /// 对齐背景到位
    /// </summary>
    /// <returns></returns>
    private IEnumerator AutoAlignImageBackground()
    {
        // Applies every pending step at once, then eases the offset to the target. Only the first
        // running instance animates, and later calls just add steps and offset to the shared
        // fields.
        if (m_addIndex != 0)
        {
            while (m_addIndex != 0)
            {
                AutoAddTexture();
                // Moves the counter one step toward 0, so the loop runs exactly |m_addIndex|
                // times.
                m_addIndex += m_addIndex > 0 ? -1 : 1;
            }
            m_bPlaySound = true;
        }
        else
        {
            m_bPlaySound = false;
        }

        if (mImageBackgroundIsMoving)
        {
            yield break;
        }

        mImageBackgroundIsMoving = true;
        // When the offset is already at the target, the loop is skipped and state is reset at
        // once.
        while (!Mathf.Approximately(mImageBackgroundScrolledDistance, mImageBackgroundScrollTargetDistance))
        {
            // Pauses while a drag is in progress, because the finger owns the offset then.
            while (!mAllowAutoAlignMove)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();

            mImageBackgroundScrolledTime += Time.deltaTime;
            // Lerps from the current offset with a growing fraction. For example, an offset of 2
            // with total time 2 and a 0.02 s frame gives 1.98, and the next frame gives 1.9404.
            float dis = Mathf.Lerp(mImageBackgroundScrolledDistance, mImageBackgroundScrollTargetDistance, mImageBackgroundScrolledTime / mImageBackgroundScrollTotalTime);
            // Within 0.005 of the target, this branch always ends at the target exactly, so
            // Approximately stops the loop.
            if (Mathf.Abs(dis - mImageBackgroundScrollTargetDistance) < 0.005f)
            {
                dis = mImageBackgroundScrollTargetDistance + 0.005f;
                if (dis > mImageBackgroundScrollTargetDistance)
                {
                    dis = mImageBackgroundScrollTargetDistance;
                }
            }
            Vector3 deltaPos = new Vector3(dis - mImageBackgroundScrolledDistance, 0.0f, 0.0f);
            mImageBackgroundScrolledDistance = dis;
            MoveImagBackground(deltaPos);
        }

        // Resets the scroll state once settled, leaving the selected tile at its aligned place.
        mImageBackgroundIsMoving = false;
        mImageBackgroundScrolledTime = 0;
        mImageBackgroundScrollTotalTime = 0;
        mImageBackgroundScrolledDistance = 0;
        mImageBackgroundScrollTargetDistance = 0;

        if (m_bPlaySound && switchBackgroundAudio != null)
        {
            NGUITools.PlaySound(switchBackgroundAudio);
        }
    }

    public bool BackgroundImageIsUpdated
    {
        // Reports the selected tile's own update flag.
        get { return mCurrImageBackgroundNode.Value.BackgroundIsUpdated; }
    }

    public bool ImageBackgroundIsMoving
    {
        get { return mImageBackgroundIsMoving; }
    }

    private bool mCameraIsSwitching;
    public bool CameraIsSwitching
    {
        get { return mCameraIsSwitching; }
    }
    #endregion
}
