/*
 * Shows a modal popup built from a prefab and runs until that popup has played its disappear
 * transition. ShowPopup is a coroutine: it masks the screen, instantiates the popup, hooks
 * transition and button callbacks, lets subclasses set it up, then polls once per frame until the
 * disappear callback clears PopupIsProcessing. It then unhooks everything, lifts the mask,
 * notifies listeners and destroys the instance. Button input is ignored until the appear
 * transition completes, and again once ClosePopup starts the disappear transition.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

public class GamePopupBase : MonoBehaviour {

    public delegate void OnPopupFinished();
    protected enum PlayStatus
    {
        None,
        PopupPlay,
    }

    private PlayStatus mPlayStatus;

    public OnPopupFinished onPopupFinished;
    public GameObject mPopupObjectPrefabs;
    private TallenorUITransitionPlayer mPopupTransition;
    private GameObject mPopupObject;
    public bool PopupIsProcessing { get; set; }
    public bool NeedGoPark { get; set; }

    void Start()
    {
        mPlayStatus = PlayStatus.None;
        PopupIsProcessing = false;
    }

    public IEnumerator ShowPopup()
    {
        // Re-entry guard: a second call while a popup is open ends at once, and the first
        // coroutine keeps running.
        if (PopupIsProcessing) yield break;

        PopupIsProcessing = true;
        GameMainController pMainController = GameMainController.SharedController;
        pMainController.ShowScreenMask(true);
        // The instance is parented under the main controller's screen root and is kept so it can
        // be destroyed when the coroutine ends.
        mPopupObject = TallenorGlobalDefs.AddChild(pMainController.ScreenRootTrans.gameObject, mPopupObjectPrefabs);
        mPopupTransition = mPopupObject.GetComponent<TallenorUITransitionPlayer>();
        mPopupTransition.onUIAppeared += OnPreviewPopupAppeared;
        mPopupTransition.onUIDisappeared += OnPreviewPopupDisappeared;

        GameUISpriteIDButton[] buttons = mPopupObject.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach(GameUISpriteIDButton i in buttons)
        {
            i.onWidgetClicked += OnPopupButtonClicked;
            i.onWidgetPressed += OnPopupButtonPressed;
            UIPlaySound pPlaySound = i.GetComponent<UIPlaySound>();
			// Click sounds follow the music setting as it stands when the popup opens; a later
			// toggle does not reach them.
			if (pPlaySound != null) pPlaySound.enabled = pMainController.MusicIsOn;
        }
        // Subclass setup runs before Appear, so its changes are already in place when the popup
        // first becomes visible.
        InitPopup(mPopupObject);
        mPopupTransition.Appear();
        // The only exit is OnPreviewPopupDisappeared setting the flag false, so a popup that is
        // never closed keeps this coroutine and the screen mask alive.
        while (PopupIsProcessing == true)
        {
            yield return new WaitForEndOfFrame();
        }

        // The handlers are unhooked before the instance is destroyed, so its components no longer
        // hold references back to this object.
        mPopupTransition.onUIAppeared -= OnPreviewPopupAppeared;
        mPopupTransition.onUIDisappeared -= OnPreviewPopupDisappeared;
        foreach (GameUISpriteIDButton i in buttons)
        {
            i.onWidgetClicked -= OnPopupButtonClicked;
            i.onWidgetPressed -= OnPopupButtonPressed;
        }
        pMainController.ShowScreenMask(false);
        // Listeners are notified before Destroy is called, while the popup instance still exists.
        PopupFinished();

        Destroy(mPopupObject);
    }
    public void ClosePopup()
    {
        // The status is reset before the disappear animation starts, so clicks and presses made
        // while the popup fades out are ignored.
        mPlayStatus = PlayStatus.None;
        mPopupTransition.Disappear();
    }
    protected virtual void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
    {
        mPlayStatus = PlayStatus.PopupPlay;
    }
    protected virtual void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        PopupIsProcessing = false;
    }

    protected virtual void PopupFinished()
    {
        if (onPopupFinished != null)
            onPopupFinished();
    }

    protected virtual void InitPopup(GameObject pPopupObj)
    {

    }

    protected virtual void OnPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        // Clicks are ignored until the appear transition has finished.
        if (mPlayStatus != PlayStatus.PopupPlay)
            return;
        GameUISpriteIDButton pBtn = (GameUISpriteIDButton)pItem;
    }

    protected virtual void OnPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        // The button's pressed visual changes only while the popup is fully shown.
        if (mPlayStatus != PlayStatus.PopupPlay)
            return;
        pItem.Pressed = pIsDown;
    }
}
