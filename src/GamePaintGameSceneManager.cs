/*
 * Runs the painting scene on the lifecycle hooks of GameSceneManagerBase. Init keeps one static
 * instance and loads the "PaintGame" scene. InitContent moves the main camera and CleanContent
 * puts it back before loading "Empty". PlayStart listens for the GameManager home button and
 * starts a coroutine that waits for the scene transition, reports an entry event and counts
 * seconds until PlayEnd sets sceneIsEnd. Both the home button and the back event request a switch
 * to Map and then call PlayEnd.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GamePaintGameSceneManager : GameSceneManagerBase
{
    enum PlayStatus
    {
        None = 0,
        Play,
        PlayingAni,
        Idle,
    }

    PlayStatus mPlayStatus = PlayStatus.None;

    private static GamePaintGameSceneManager sceneShareController;

    /// <summary>
    /// Saved in InitContent so that CleanContent can restore the camera's original local position.
    /// </summary>
    private Vector3 recordCamPos = Vector3.zero;

    /// <summary>
    /// Goes up by one each second while the coroutine loop runs. The completion event fires only on
    /// the tick where it equals 60.
    /// </summary>
    private int timeCount = 0;
    /// <summary>
    /// PlayEnd sets this to true, which ends the coroutine's counting loop at its next one-second
    /// tick.
    /// </summary>
    private bool sceneIsEnd = false;

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // The OR adds UI and Content to whatever the base class already set, instead of replacing
        // it.
        mOwnedSceneElementTypes |= SceneElementType.UI
                                 | SceneElementType.Content;
    }
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
    }
    protected override void Init()
    {
        base.Init();

        Debug.Log("进入绘画场景");

        //确保只有一个实例
        if (sceneShareController != null)
        {
            // Destroys only this component, not its GameObject. The return keeps a second instance
            // from loading the scene again.
            Destroy(this);
            return;
        }

        sceneShareController = this;

        SceneManager.LoadScene("PaintGame");
    }

    public static GamePaintGameSceneManager SharedController
    {
        get
        {
            return sceneShareController;
        }
    }

    protected override void Clean()
    {
        base.Clean();
    }
    protected override void InitContent()
    {
        base.InitContent();

        recordCamPos = Camera.main.transform.localPosition;
        // Vector3.back * 100 is (0, 0, -100), so the camera sits 100 units back along z.
        Camera.main.transform.localPosition = Vector3.back * 100;
    }
    protected override void CleanContent()
    {
        Camera.main.transform.localPosition = recordCamPos;
        base.CleanContent();

        // Loaded after the base cleanup and after the camera position has been restored.
        SceneManager.LoadScene("Empty");
    }

    protected override void InitUI()
    {
        base.InitUI();

        GameUISpriteIDButton[] spriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton spriteW in spriteButtons)
        {
            spriteW.onWidgetClicked += OnSpriteButtonClicked;
            spriteW.onWidgetPressed += OnSpriteButtonPressed;
        }
    }

    protected override void CleanUI()
    {
        // UI root can be null at cleanup, and the handlers are only removed when it exists.
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] spriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton spriteW in spriteButtons)
            {
                spriteW.onWidgetClicked -= OnSpriteButtonClicked;
                spriteW.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }

        base.CleanUI();
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        mPlayStatus = PlayStatus.Play;

        GameManager gameManager = GameObject.FindObjectOfType<GameManager>();
        if (gameManager != null)
        {
            // Removed again in PlayEnd, so HomeButtonClick stops reacting once play has ended.
            gameManager.buttonClickEvent += HomeButtonClick;
        }

        StartCoroutine(CountSceneTime());
    }

    void HomeButtonClick()
    {
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
    }

    protected override void PlayUpdate()
    {
        base.PlayUpdate();
    }

    protected override void PlayEnd()
    {
        GameManager gameManager = GameObject.FindObjectOfType<GameManager>();
        if (gameManager != null)
        {
            gameManager.buttonClickEvent -= HomeButtonClick;

            gameManager.CleanGameManager();
        }

        mPlayStatus = PlayStatus.None;
        sceneIsEnd = true;
        base.PlayEnd();
    }

    IEnumerator CountSceneTime()
    {
        // Polls once per frame so that the entry event is not sent until the scene switch
        // transition has finished.
        while(!GameMainController.SharedController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        // Coming from the Map scene gives "Map_Paint_Entry". Any other previous scene gives
        // "Scene_Paint_Entry".
        string eventName = GameMainController.SharedController.PreSceneID == GameSceneId.Map ? "Map_Paint_Entry" : "Scene_Paint_Entry";
        TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(eventName);

        sceneIsEnd = false;

        while(!sceneIsEnd)
        {
            yield return new WaitForSeconds(1.0f);
            timeCount++;

            // The completion event is sent after 60 one-second waits, which is about one minute in
            // the scene.
            if (timeCount == 60)
            {
                Dictionary<string, object> paramDictionary = new Dictionary<string, object>();
                paramDictionary.Add("Completed", "Completed");

                TallenorAdRewardController.SharedController.ActivitiesNumberCount("PaintGame_Completed", paramDictionary);
            }
        }
    }

    public override bool ProcessBackEvent()
    {
        // Checks run in this order: base class, then open capture, then GameManager, then the
        // default switch to Map.
        if (base.ProcessBackEvent())
        {
            return true;
        }

        // While a capture is open, it receives the back event and back is consumed here.
        if(mGameScreenshotCapture != null)
        {
            mGameScreenshotCapture.ProcessBackEvent();
            return true;
        }

        GameManager gameManager = FindObjectOfType<GameManager>();
        if (gameManager != null && gameManager.ProcessBackEvent())
        {
            return true;
        }

        // Nothing else used the back event, so it leaves to the Map scene, the same way
        // HomeButtonClick does.
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();

        return true;
    }

    GameScreenshotCapture mGameScreenshotCapture = null;
    private bool mScreenshotIsProcessing = false;
    public void ProcessScreenShortCapture(Camera pTargetCame) //拍照
    {
        // Only one capture can be open at a time. A second request is ignored until the finish
        // callback clears the field.
        if (mGameScreenshotCapture != null)
        {
            return;
        }

        GameObject captureObj = Instantiate(Resources.Load("common_screenshot_capture")) as GameObject;
        // If the resource fails to load or instantiate, nothing is set and no capture opens.
        if (captureObj != null)
        {
            mGameScreenshotCapture = captureObj.GetComponent<GameScreenshotCapture>();
            mGameScreenshotCapture.SetTargetCamera(pTargetCame);
            mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
            mScreenshotIsProcessing = true;
        }
    }

    private void OnScreenshotProcessFinished(bool bSaveNewPhoto)
    {
        // Clearing this allows a new capture and stops routing back events to the finished one.
        mGameScreenshotCapture = null;
        mGameMainController.RequestCleanAssets();
        mScreenshotIsProcessing = false;
    }
}
