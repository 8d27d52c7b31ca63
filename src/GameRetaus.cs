/*
 * Waits until no other screen popup is showing, then claims the shared popup flag, places itself
 * under the screen root, hooks every child ID button, fades in a half-black mask and plays the
 * appear transition. Every exit, whether a button or the back key, goes through ClosePopup.
 * ClosePopup sets mIsFinishing so later input is ignored, then either waits for the disappear
 * event or finishes at once. FinishRetaus runs its body only once: it unhooks the handlers, clears
 * the mask and the shared flag, raises the callback and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;

using RenreRia.GlobalCommon;

/// <summary>
/// The "rate us" popup (Resources "common_retaus"), shown on the map. Its buttons rate the game
/// (the store page opens through the platform), ask again later, or close. Whatever the choice,
/// the popup finishes once: onRetausProcessFinished is raised and the popup destroys itself.
/// </summary>
[AddComponentMenu("Game/Common/Retaus Popup")]
public class GameRetaus : MonoBehaviour
{
    /// <summary>
    /// Raised once, from FinishRetaus, just before Destroy is called.
    /// </summary>
    public Action onRetausProcessFinished;

    #region Data
    private GameMainController mMainController;
    private TallenorUITransitionPlayer mPopupTransition;
    private GameUISpriteIDButton[] mButtons;

    /// <summary>
    /// False until ShowRetaus finishes its setup, so clicks, presses and the back key are ignored
    /// while the popup waits for its turn.
    /// </summary>
    private bool mPopupIsShowing;
    /// <summary>
    /// Set by ClosePopup so that a second click during the disappear animation cannot start another
    /// close.
    /// </summary>
    private bool mIsFinishing;
    /// <summary>
    /// Stops FinishRetaus from running twice if it is reached both directly and through the
    /// disappear event.
    /// </summary>
    private bool mIsFinished;
    #endregion

    #region UNITY_MB_METHODS
    void Start()
    {
        mMainController = GameMainController.SharedController;
        StartCoroutine(ShowRetaus());
    }
    #endregion

    #region Popup
    private IEnumerator ShowRetaus()
    {
        // Only one screen popup at a time; the invitation waits for this one in turn.
        while (mMainController.ScreenPopupIsShowing)
        {
            yield return new WaitForEndOfFrame();
        }
        // The shared flag is claimed right after the wait, so no other popup can slip in;
        // FinishRetaus releases it.
        mMainController.ScreenPopupIsShowing = true;

        // Reparents only when the popup was created without a parent; it also takes the screen
        // root's layer.
        if (transform.parent == null && mMainController.ScreenRootTrans != null)
        {
            transform.parent = mMainController.ScreenRootTrans;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            gameObject.layer = mMainController.ScreenRootTrans.gameObject.layer;
        }

        // Click sounds follow the music setting as it was when the popup opened.
        bool soundOn = mMainController.MusicIsOn;
        mButtons = GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in mButtons)
        {
            button.onWidgetClicked += OnPopupButtonClicked;
            button.onWidgetPressed += OnPopupButtonPressed;

            UIPlaySound buttonSound = button.GetComponent<UIPlaySound>();
            if (buttonSound != null)
            {
                buttonSound.enabled = soundOn;
            }
        }

        // The mask collider stops input from reaching the screen behind the popup.
        mMainController.MainScreenMask.ColliderEnabled = true;
        mMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);

        // Set before Appear, so buttons respond even while the appear animation plays; with no
        // transition player, ClosePopup finishes at once.
        mPopupIsShowing = true;
        mPopupTransition = GetComponentInChildren<TallenorUITransitionPlayer>();
        if (mPopupTransition != null)
        {
            mPopupTransition.onUIDisappeared += OnPopupDisappeared;
            mPopupTransition.Appear();
        }
    }

    private void OnPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!mPopupIsShowing || mIsFinishing)
        {
            return;
        }

        // The cast holds because only GameUISpriteIDButton instances were subscribed; any id not
        // listed below leaves the popup open.
        GameUISpriteIDButton gameUIButton = (GameUISpriteIDButton)pButton;
        switch (gameUIButton.buttonId)
        {
            case GameButtonId.Gutaus_RateNow:
                GameMainController.ActivitiesNumberCount("Rate_Us", "Clicks", "Rate_Now");
                TallenorPlatformSpecialSettings.ShowAppInStore(GamePluginManager.AppBundleIdentifier, -1);
                ClosePopup();
                break;

            case GameButtonId.Gutaus_RateLate:
                GameMainController.ActivitiesNumberCount("Rate_Us", "Clicks", "Later");
                ClosePopup();
                break;

            case GameButtonId.Gutaus_Close:
            case GameButtonId.FeedBack_Close:
            case GameButtonId.Common_Close:
            case GameButtonId.Common_Popup_Close:
                GameMainController.ActivitiesNumberCount("Rate_Us", "Clicks", "Close");
                ClosePopup();
                break;
        }
    }

    private void OnPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (!mPopupIsShowing || mIsFinishing)
        {
            return;
        }
        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// The back key answers "later".
    /// </summary>
    public void ProcessBackEvent()
    {
        if (!mPopupIsShowing || mIsFinishing)
        {
            return;
        }
        ClosePopup();
    }

    /// <summary>
    /// With a transition the popup finishes when it has disappeared, otherwise at once.
    /// </summary>
    private void ClosePopup()
    {
        mIsFinishing = true;
        // A transition that is already hidden is finished directly instead of waiting for a
        // disappear event.
        if (mPopupTransition != null && !mPopupTransition.IsHided)
        {
            mPopupTransition.Disappear();
        }
        else
        {
            FinishRetaus();
        }
    }

    private void OnPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        // Disappear events not caused by a close request are ignored.
        if (mIsFinishing)
        {
            FinishRetaus();
        }
    }

    private void FinishRetaus()
    {
        if (mIsFinished)
        {
            return;
        }
        mIsFinished = true;
        mPopupIsShowing = false;

        if (mPopupTransition != null)
        {
            mPopupTransition.onUIDisappeared -= OnPopupDisappeared;
        }
        foreach (GameUISpriteIDButton button in mButtons)
        {
            button.onWidgetClicked -= OnPopupButtonClicked;
            button.onWidgetPressed -= OnPopupButtonPressed;
        }

        // Mirrors the setup in ShowRetaus; clearing ScreenPopupIsShowing lets a popup that is
        // waiting its turn go ahead.
        mMainController.MainScreenMask.ColliderEnabled = false;
        mMainController.ScreenFadeMask(Color.clear, 0.3f);
        mMainController.ScreenPopupIsShowing = false;

        if (onRetausProcessFinished != null)
        {
            onRetausProcessFinished();
        }
        Destroy(gameObject);
    }
    #endregion
}
