/*
 * Runs a single store purchase or restore flow as a component that destroys itself when done.
 * ProcessPreviewPurchase either shows a preview popup and waits until it disappears, or buys the
 * product straight away. The popup's buy button starts PurchaseProduct, and mIsProcessing blocks
 * popup input while a store call runs. ProcessRestore runs the plugin's restore instead. Both
 * flows call onProcessFinished and then destroy the game object, so each instance serves only one
 * flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


using RenreRia.GlobalCommon;

[AddComponentMenu("Game/Common/StoreProduct Purchase")]
public class GameStoreProductPurchase : MonoBehaviour
{
    /// <summary>
    /// Raised just before the component destroys its own game object, at the end of either flow.
    /// </summary>
    public delegate void OnProcessFinished();
    
    public OnProcessFinished   onProcessFinished;
    
    public GameObject   previewPopupObjectPrefab;
    
    
    private TallenorUITransitionPlayer     mPreviewPopup;
    /// <summary>
    /// Set before Appear and cleared only by OnPreviewPopupDisappeared; the preview coroutine polls
    /// it each frame to know when to tear the popup down.
    /// </summary>
    private   bool                      mPreviewPopupIsShowing;
    /// <summary>
    /// True while a purchase or restore coroutine runs; popup clicks, presses and outside taps are
    /// ignored meanwhile.
    /// </summary>
    private   bool                      mIsProcessing;
    
    private GameMainController     mMainController;
    private GamePluginManager      mPluginManager;
    private TallenorStoreProductItemData    mProductItemData;
    
    
    /// <summary>
    /// Must be started as a coroutine; it caches the controller and plugin manager that
    /// PurchaseProduct and the popup handlers rely on.
    /// </summary>
    public IEnumerator ProcessPreviewPurchase(TallenorStoreProductItemData pProductData)
    {
        mMainController = GameMainController.SharedController;
        mPluginManager = GamePluginManager.ShareManager;
        
        mProductItemData = pProductData;
        
        yield return new WaitForEndOfFrame();
        
        // All three must hold to show the popup; otherwise the product is bought directly, with no
        // preview.
        if (mPluginManager.StoreKitShouldShowPrompt 
            && previewPopupObjectPrefab != null
            && !String.IsNullOrEmpty(mProductItemData.UIPreviewTexture))
        {
            Texture2D   previewTexture = Resources.Load(mProductItemData.UIPreviewTexture, typeof(Texture2D)) as Texture2D;
            string      previewTitle = Localization.Get(mProductItemData.Title);
            
            // Waits while another screen popup is shown, then claims the shared flag so only one
            // popup shows at a time; the flag is released after this popup is destroyed.
            for (;mMainController.ScreenPopupIsShowing;)
            {
                yield return new WaitForEndOfFrame();
            }
            mMainController.ScreenPopupIsShowing = true;
            
            GameObject previewPopupObj = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, previewPopupObjectPrefab);
            mPreviewPopup = previewPopupObj.GetComponent<TallenorUITransitionPlayer>();
            
            mPreviewPopup.onUIAppeared += OnPreviewPopupAppeared;
            mPreviewPopup.onUIDisappeared += OnPreviewPopupDisappeared;
            
            GameUIPopupStoreProductContent previewContent = mPreviewPopup.GetComponentInChildren<GameUIPopupStoreProductContent>();
            previewContent.ContentTexture = previewTexture;
            previewContent.ContentTitle = previewTitle;
            
            // Tapping the dimmed mask outside the popup closes it through OnPopupOutsideClicked.
            mMainController.MainScreenMask.onMaskClicked += OnPopupOutsideClicked;
            
            bool    soundOn = mMainController.MusicIsOn;
            
            // Prepare Buttons
            GameUISpriteIDButton[] buttons = mPreviewPopup.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (var button in buttons)
            {
                button.onWidgetClicked += OnPreviewPopupButtonClicked;
                
                button.onWidgetPressed += OnPreviewPopupButtonPressed;
                
                var     buttonSound = button.GetComponent<UIPlaySound>();
                if (buttonSound != null)
                {
                    // Button click sounds follow the music setting.
                    buttonSound.enabled = soundOn;
                }
            }
            
            mMainController.MainScreenMask.ColliderEnabled = true;
            mMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.75f), 0.3f);
            
            mPreviewPopupIsShowing = true;
            
            mPreviewPopup.Appear();
            
            // Blocks until the disappear transition reports done; a purchase started from the buy
            // button runs alongside this loop.
            for (;mPreviewPopupIsShowing;)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Handlers are detached before the popup is destroyed, so no callback reaches this
            // component afterwards.
            mMainController.MainScreenMask.onMaskClicked -= OnPopupOutsideClicked;
            
            mPreviewPopup.onUIAppeared -= OnPreviewPopupAppeared;
            mPreviewPopup.onUIDisappeared -= OnPreviewPopupDisappeared;
            
            foreach (var button in buttons)
            {
                button.onWidgetClicked -= OnPreviewPopupButtonClicked;
                
                button.onWidgetPressed -= OnPreviewPopupButtonPressed;
            }
            
            // The content drops its texture reference and the popup is destroyed before the
            // texture asset is unloaded.
            previewContent.ContentTexture = null;
            Destroy(previewPopupObj);
            
            mMainController.ScreenPopupIsShowing = false;
            
            Resources.UnloadAsset(previewTexture);
        }
        else
        {
            // Waits for the purchase, so onProcessFinished runs only after it completes.
            yield return StartCoroutine(this.PurchaseProduct());
        }
        
        if (onProcessFinished != null)
        {
            onProcessFinished();
        }
        Destroy(this.gameObject);
    }
    
    
    #region Popup
    
    private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
    {
    }
    
    private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
    {
        mPreviewPopupIsShowing = false;
    }
    
    
    private void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        // Input counts only while the popup shows and no store call runs, so repeated taps cannot
        // start a second purchase.
        if (!mPreviewPopupIsShowing)
        {
            return;
        }
        
        if (mIsProcessing)
        {
            return;
        }
        
        
        GameUISpriteIDButton     gameUIButton = (GameUISpriteIDButton)(pButton);
        
        switch (gameUIButton.buttonId)
        {
            case GameButtonId.Store_Preview_Buy:
                
                StartCoroutine(this.PurchaseProduct());
                
                break;
        }
    }
    
    
    private void OnPreviewPopupButtonPressed(
        TallenorUIWidget<TallenorUISpriteButtonData> pButton, 
        bool pIsDown)
    {
        if (!mPreviewPopupIsShowing)
        {
            return;
        }
        
        if (mIsProcessing)
        {
            return;
        }
        
        pButton.Pressed = pIsDown;
        
    }
    
    
    private void OnPopupOutsideClicked()
    {
        if (!mPreviewPopupIsShowing)
        {
            return;
        }
        
        if (mIsProcessing)
        {
            return;
        }
        
        // Starts the disappear transition, and the coroutine resumes once the showing flag clears;
        // the mask collider and fade are reset here.
        mPreviewPopup.Disappear();
        mMainController.MainScreenMask.ColliderEnabled = false;
        mMainController.ScreenFadeMask(Color.clear, 0.3f);
    }
    #endregion
    
    /// <summary>
    /// Wraps the plugin purchase so mIsProcessing stays true for its whole duration.
    /// </summary>
    private IEnumerator PurchaseProduct()
    {
        mIsProcessing = true;
        
        yield return StartCoroutine(mPluginManager.StoreKitPurchaseProduct(mProductItemData.BundleId));
        
        mIsProcessing = false;
    }
    
    
    public IEnumerator ProcessRestore()
    {
        mMainController = GameMainController.SharedController;
        mPluginManager = GamePluginManager.ShareManager;
        
        yield return new WaitForEndOfFrame();
        
        mIsProcessing = true;
        
        yield return StartCoroutine(mPluginManager.StoreKitRestore());

        mIsProcessing = false;
        
        if (onProcessFinished != null)
        {
            onProcessFinished();
        }
        Destroy(this.gameObject);
    }
    
    
    /// <summary>
    /// The back key closes the popup the same way an outside tap does, under the same guards.
    /// </summary>
    public void ProcessBackEvent()
    {
        OnPopupOutsideClicked();
    }
}
