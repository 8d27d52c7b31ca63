/*
 * Runs a button that opens a puppy-choice popup, grows it out of the button's on-screen spot, and
 * waits until it closes. While the popup is shown, its buttons are wired to click and press
 * handlers. A locked puppy reports analytics and opens the mini store. Picking a different
 * unlocked puppy updates the game data and this button's sprite, then reloads the dress items
 * before closing. The mSelectFacePopupIsShowing flag links the two coroutines: the show coroutine
 * polls it, and only the hide coroutine clears it, which lets the show coroutine unhook, raise its
 * event and destroy the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;


public class GameUISelectFaceButton : GameUISpriteIDButton {

public delegate void OnSelectFacePopupFinished ();
/// <summary>
/// Raised after the popup has shrunk and been unhooked, just before the popup object is destroyed.
/// </summary>
public event OnSelectFacePopupFinished onSelectFacePopupFinished;
/// <summary>
/// Prefab instantiated under the screen root each time the popup is shown.
/// </summary>
public GameObject PopupSelectFace;

private GameMainController mMainController;
private GameData mData;
/// <summary>
/// Seconds used for every scale and move tween and for the matching waits.
/// </summary>
private float mTweenTime = 0.3f;
private GameObject mSelectFacePopupObject;
private bool mSelectFacePopupIsShowing;
/// <summary>
/// Button position converted into the popup camera's world space; the popup grows from here and
/// shrinks back to it.
/// </summary>
private Vector3 mPopupOriginPosition;
private Dictionary<GameSelectFaceType, string> mFaceTypeSpriteNames;
private bool mHasSelectFace;
/// <summary>
/// Remembered so the old selection can be cleared when another unlocked puppy is clicked.
/// </summary>
private GameUISpriteIDButton mCurSelectUISpriteIDButton;
private RenreRia.DressOrganization.TallenorDressController mDressController;
void Start ()
{
    onWidgetClicked += OnClickButton;
    mMainController = GameMainController.SharedController;
    mData = GameData.SharedData;

    mDressController = RenreRia.DressOrganization.TallenorDressController.SharedController;

    // Button sprite follows the current puppy index into SelectPuppyButtonNames.
    gameObject.GetComponent<UISprite>().spriteName = mData.SelectPuppyButtonNames[mData.CurSelectPuppy];
}

// Update is called once per frame
void Update ()
{

}

private void OnClickButton(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
{

}

#region Select Face Type
public void ShowSelectFacePopup()
{
    StartCoroutine(StartShowSelectFacePopup());
}

public void HideSelectFacePopup(float pDelay = 0)
{
    StartCoroutine(StartHideSelectFacePopup(pDelay));
}

/// <summary>
/// Returns true when the back press was used up by closing the popup, false when no popup is open.
/// </summary>
public bool ProcessBackEvent()
{
    if (mSelectFacePopupIsShowing)
    {
        HideSelectFacePopup();
        return true;
    }

    return false;
}

IEnumerator StartShowSelectFacePopup()
{
    // Stops a second popup from opening while one is already shown.
    if (mSelectFacePopupIsShowing) yield break;

    mSelectFacePopupIsShowing = true;

    mMainController.ShowScreenMask(true);

    mHasSelectFace = false;

    mSelectFacePopupObject = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, PopupSelectFace);
    // Going from the button's camera through screen space to the popup's camera places the popup
    // over the button, even when the two layers render with different cameras.
    var uiScreenCamera = NGUITools.FindCameraForLayer(mSelectFacePopupObject.layer);
    var uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    var screenPos = uiCamera.WorldToScreenPoint(transform.position);
    mPopupOriginPosition = uiScreenCamera.ScreenToWorldPoint(screenPos);

    // Starts at zero scale on the button, then the tweens grow it to full size at local origin.
    mSelectFacePopupObject.transform.localScale = Vector3.zero;
    mSelectFacePopupObject.transform.position = mPopupOriginPosition;

    bool tSound = TallenorGlobalDefs.Settings_MusicIsOn;
    UIPlaySound[] tButtonUIPlaySounds = mSelectFacePopupObject.GetComponentsInChildren<UIPlaySound>();
    foreach (UIPlaySound playSound in tButtonUIPlaySounds)
    {
        playSound.enabled = tSound;
    }

    yield return new WaitForEndOfFrame();

    var buttons = mSelectFacePopupObject.GetComponentsInChildren<GameUISpriteIDButton>();
    foreach (var button in buttons)
    {
        // The button whose id matches the current puppy is marked selected and remembered.
        if (button.buttonId == mData.PuppyButtonIds[mData.CurSelectPuppy])
        {
            Debug.LogWarning("button.buttonId is: " + button.buttonId);

            mCurSelectUISpriteIDButton = button;
            var mPuppyButton = button.gameObject.GetComponent<GameUISelectPuppySpriteButton>();
            mPuppyButton.setSelectState();
        }

        // These subscriptions are removed once the popup closes, before it is destroyed.
        button.onWidgetClicked += OnSpriteButtonClicked;
        button.onWidgetPressed += OnSpriteButtonPressed;
    }

    var targetPos = Vector3.zero;
    iTween.ScaleTo(mSelectFacePopupObject, Vector3.one, mTweenTime);
    iTween.MoveTo(mSelectFacePopupObject,
                  iTween.Hash("position", targetPos,
                              "islocal", true,
                              "time", mTweenTime,
                              "easetype", iTween.EaseType.easeInCubic));

    // Waits out the opening tween, then polls each frame until the hide coroutine clears the flag.
    yield return new WaitForSeconds(mTweenTime);

    while (mSelectFacePopupIsShowing)
    {
        yield return new WaitForEndOfFrame();
    }

    // Teardown order is unsubscribe, remove the mask, notify listeners, then destroy, so listeners
    // still see a live popup.
    foreach (var button in buttons)
    {
        button.onWidgetClicked -= OnSpriteButtonClicked;
        button.onWidgetPressed -= OnSpriteButtonPressed;
    }
    mMainController.ShowScreenMask(false);

    if (onSelectFacePopupFinished != null)
    {
        onSelectFacePopupFinished();
    }

    Destroy(mSelectFacePopupObject);
}

IEnumerator StartHideSelectFacePopup(float pDelay)
{
    // A delay of zero or less hides at once.
    if (pDelay > 0) yield return new WaitForSeconds(pDelay);

    // Nothing to animate if the popup was never created or is already destroyed.
    if (mSelectFacePopupObject == null) yield break;

    iTween.ScaleTo(mSelectFacePopupObject, Vector3.zero, mTweenTime);
    // Without "islocal" the stored world position is used, matching how it was computed.
    iTween.MoveTo(mSelectFacePopupObject,
                  iTween.Hash("position", mPopupOriginPosition,
                              "time", mTweenTime,
                              "easetype", iTween.EaseType.easeInCubic));

    yield return new WaitForSeconds(mTweenTime);
    // Clearing the flag only after the shrink ends lets the show coroutine finish and destroy the
    // popup.
    mSelectFacePopupIsShowing = false;
}

private void UpdateFaceSprite()
{
    target.spriteName = mFaceTypeSpriteNames[mData.SelectedFaceType];
}

/// <summary>
/// Loads the new puppy's base dress, waits frame by frame until the dress controller reports every
/// item ready, applies them, then closes the popup.
/// </summary>
IEnumerator ChangePuppy()
{
    Debug.LogWarning("ChangePuppy  ******************");
    mDressController.PrepareDesignStyleItems(mData.PuppyBaseDress[mData.CurSelectPuppy]);
    mDressController.ResetStyleItemDatas();

    while (!mDressController.AllWillAddedStyleItemsIsReady)
    {
        yield return new WaitForEndOfFrame();
    }

    mDressController.UpdateStyleItems(false, false, true);

    HideSelectFacePopup();
}

private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
{

    IGameUIButtonIdentifier buttonIdentifier = pButton as IGameUIButtonIdentifier;
    // Only the six puppy ids and the close id do anything; other ids fall through.
    switch (buttonIdentifier.ButtonId)
    {

    case GameButtonId.Map_Select_Puppy1:
    case GameButtonId.Map_Select_Puppy2:
    case GameButtonId.Map_Select_Puppy3:
    case GameButtonId.Map_Select_Puppy4:
    case GameButtonId.Map_Select_Puppy5:
    case GameButtonId.Map_Select_Puppy6:
    {
        var t_selecetedPuppy = ((GameUISpriteIDButton)buttonIdentifier).gameObject.GetComponent<GameUISelectPuppySpriteButton>();

        if (t_selecetedPuppy.isLock())
        {
            // puppy locked
            string g_mPuppyName = GameData.SharedData.mPuppyName[t_selecetedPuppy.mPuppyId];
            Dictionary<string, object> g_parameters = new Dictionary<string, object>();
            g_parameters.Add("Puppy", g_mPuppyName);
            TallenorAdRewardController.SharedController.ActivitiesNumberCount("Puppy_Locked_Clicked", g_parameters);

            HideSelectFacePopup();
            // The store opens while the popup shrinks; the popup name used next is still valid
            // because destruction waits for the tween.
            StartCoroutine(GameMainController.SharedController.mCurrSceneManager.UpdateProductInfosAndShowMiniStore(GameStoreProductId.Unlock_Puppies));

            GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", mSelectFacePopupObject.name + "_" + ((GameUISpriteIDButton)buttonIdentifier).name);
        }
        else
        {
            // puppy unlocked
            string g_mPuppyName = GameData.SharedData.mPuppyName[t_selecetedPuppy.mPuppyId];
            Dictionary<string, object> g_parameters = new Dictionary<string, object>();
            g_parameters.Add("Puppy", g_mPuppyName);
            TallenorAdRewardController.SharedController.ActivitiesNumberCount("Puppy_Unlocked_Clicked", g_parameters);

            // Clicking the puppy already selected only logs the event and leaves the popup open.
            if (mCurSelectUISpriteIDButton != (GameUISpriteIDButton)buttonIdentifier)
            {
                var t_curSlecetPuppy = mCurSelectUISpriteIDButton.gameObject.GetComponent<GameUISelectPuppySpriteButton>();

                t_curSlecetPuppy.IsSlect = false;
                mCurSelectUISpriteIDButton = (GameUISpriteIDButton)buttonIdentifier;
                t_selecetedPuppy.IsSlect = true;

                // CurSelectPuppy is set first because the sprite lookup and ChangePuppy both read
                // it.
                mData.CurSelectPuppy = t_selecetedPuppy.mPuppyId;
                gameObject.GetComponent<UISprite>().spriteName = mData.SelectPuppyButtonNames[mData.CurSelectPuppy];

                StartCoroutine(ChangePuppy());
            }
        }

        break;
    }

    case GameButtonId.Map_Select_Close:
    {
        HideSelectFacePopup();
        break;
    }
    }
}

private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
{
    // Mirrors the press state onto the button.
    pButton.Pressed = pIsDown;
}
#endregion

}
