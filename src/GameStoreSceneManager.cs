using UnityEngine;
using System;
using System.Collections.Generic;


using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Store")]
public class GameStoreSceneManager : GameSceneManagerBase
{
    protected enum   PlayStatus
    {
        None = 0, 
        
        StorePlay, 
        StorePreview, 
        StoreRestore, 
    }
    
    private GameUIStoreProductSpriteButton gameUIStoreProductSpriteButton;
    private bool skipVideo = false;

    protected   PlayStatus          mPlayStatus;

    public string uiDressStoreUIAtlasResourceName;
    private UIAtlas     mDressStoreUIAtlas;
    
    public GameObject   uiDressStoreProductBigItemObjectPrefab;
    public GameObject   uiDressStoreProductMediumItemObjectPrefab;
    public GameObject   uiDressStoreProductSmallItemObjectPrefab;
    
    
    private List<GameUIStoreProductSpriteButton>      mProductButtons;


    public GameObject   storeProductPurchaseObjectPrefab;
    
    // Controllers
    private GameStoreProductPurchase    mGameStoreProductPurchase;
    
    
    // Debug
    private bool    mStoreDebugMode =
#if UNITY_EDITOR || DEVELOPMENT_BUILD
        true;
#else
        false;
#endif
    
    
    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        
        mOwnedSceneElementTypes |=  SceneElementType.UI | SceneElementType.Background;
    }
    
    
    protected override void InitUI()
    {
        base.InitUI();
        
        GameSceneId     enterFromSceneId = GameMainController.SharedController.EnterStoreFromScene;
        bool            mainBackIsShowing = (enterFromSceneId == GameSceneId.Main);
        GameMainController.SharedController.EnterStoreFromScene = GameSceneId.Non;
        
        
        mDressStoreUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(uiDressStoreUIAtlasResourceName);
        
        UISprite[]  sprites = mUiRootTrans.GetComponentsInChildren<UISprite>();
        foreach (var item in sprites)
        {
            if (item.atlas == null)
            {
                item.atlas = mDressStoreUIAtlas;
            }
        }
        
        // Prepare Buttons
        GameUISpriteIDButton[] buttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var button in buttons)
        {
            switch (button.buttonId)
            {
                case GameButtonId.Store_Restore:
                    if (!GamePluginManager.ShareManager.StoreKitCanRestore)
                    {
                        button.gameObject.SetActive(false);
                        continue;
                    }
                    
                    break;
                case GameButtonId.Common_Map:
                    button.gameObject.SetActive(mainBackIsShowing);
                    break;
                case GameButtonId.Common_Back:
                    button.gameObject.SetActive(!mainBackIsShowing);
                    break;
                case GameButtonId.Store_GodMode:
                    button.gameObject.SetActive(mStoreDebugMode);
                    break;
            }
            
            button.onWidgetClicked += OnSpriteButtonClicked;
            button.onWidgetPressed += OnSpriteButtonPressed;
        }
        
        
        InitStoreProductItems();
        
    }
    
    
    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] buttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (var button in buttons)
            {
                button.onWidgetClicked -= OnSpriteButtonClicked;
                button.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }
        
        base.CleanUI();
    }
    
    
    protected override void PlayStart()
    {
        base.PlayStart();
        
        mPlayStatus =  PlayStatus.StorePlay;
    }
    
    
    protected override void PlayEnd()
    {
        mPlayStatus = PlayStatus.None;
        
        base.PlayEnd();
    }
    
    
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }
        
        switch (mPlayStatus)
        {
            case PlayStatus.StorePlay:
                GameMainController.SharedController.WillReturnPrevScene();
                
                PlayEnd();
                break;
            case PlayStatus.StorePreview:
                if (mGameStoreProductPurchase != null)
                {
                    mGameStoreProductPurchase.ProcessBackEvent();
                }
                break;
        }
        
        return true;
    }
    
    
    
    protected override bool  AllowUITouch
    {
        get
        {
            return (mPlayStatus == PlayStatus.StorePlay && base.AllowUITouch);
        }
    }
    
    
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool        successed = true;
        
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Back:
                GameMainController.SharedController.WillReturnPrevScene();
                
                PlayEnd();
                break;
            case GameButtonId.Store_Restore:
                if (mGameStoreProductPurchase != null)
                {
                    break;
                }
                    
                GameObject  gameStoreProductPurchase = Instantiate(storeProductPurchaseObjectPrefab);
                if (gameStoreProductPurchase != null)
                {
                    mGameStoreProductPurchase = gameStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
                    
                    mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
                    
                    mPlayStatus = PlayStatus.StoreRestore;
                    
                    StartCoroutine(mGameStoreProductPurchase.ProcessRestore());
                }
                
                break;
            case GameButtonId.Store_GodMode:
                if (!mStoreDebugMode)
                {
                    break;
                }
                
                mPlayStatus = PlayStatus.StorePreview;
                
                string  bundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
                GameData.SharedData.PurchaseStoreProduct(bundleId);
                OnStoreProductProductProcessFinished();
                
                break;
            default:
                successed = false;
                break;
        };
        
        if (!successed)
        {
            successed = base.ProcessButtonClick(pButton);
        }
        
        return successed;
    }
    
    
    #region Store Product Preview Stuff
    
    private void InitStoreProductItems()
    {
        GameObject  removeAdsItemObj = null;
        
        GameUIStoreProductSpriteButton[]    existsStoreProductItemButtons = mUiRootTrans.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
        foreach (var gameUIStoreProductButton in existsStoreProductItemButtons)
        {
            string  lowerName= gameUIStoreProductButton.name.ToLower();
            
            if (lowerName.Contains("removeads"))
            {
                removeAdsItemObj = gameUIStoreProductButton.gameObject;
                
                break;
            }
        }
        
        UIGrid  bigGrid = null;
        UIGrid  middleGrid = null;
        UIGrid  smallGrid = null;
        
        UIGrid[]    grids = mUiRootTrans.GetComponentsInChildren<UIGrid>();
        foreach (var grid in grids)
        {
            string  lowerName= grid.name.ToLower();
            
            if (lowerName.Contains("smallmiddle"))
            {
                bigGrid = grid;
            }
            else if (lowerName.Contains("smallup"))
            {
                middleGrid = grid;
            }
            else if (lowerName.Contains("smalldown"))
            {
                smallGrid = grid;
            }
        }
        
        
        mProductButtons = new List<GameUIStoreProductSpriteButton>();
        
        List<TallenorStoreProductItemData> storeProductDatas = GameData.SharedData.StoreProductDatas;
        
        string  fullVersionBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        string  removeAdsBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds);
        string  clinicRoomBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Clinic);
        string  parkBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Park);
        string  bathroomBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Bath);
        string  photoBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo);
        string  foodDressInBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Food_Dresses);
        string  dogSayHiBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_Puppies);
        
        for (int idx = 0; idx < storeProductDatas.Count; ++idx)
        {
            GameObject  productItemObj = null;
            
            string  productBundleId = storeProductDatas[idx].BundleId;
            if (productBundleId == removeAdsBundleId)
            {
                productItemObj = removeAdsItemObj;
            }
            else if (productBundleId == fullVersionBundleId)
            {
                if (bigGrid != null)
                {
                    productItemObj = bigGrid.gameObject.AddChild(uiDressStoreProductBigItemObjectPrefab);
                }
            }
            else if (productBundleId == clinicRoomBundleId 
                || productBundleId == parkBundleId 
                || productBundleId == bathroomBundleId)
            {
                if (middleGrid != null)
                {
                    productItemObj = middleGrid.gameObject.AddChild(uiDressStoreProductSmallItemObjectPrefab);
                }
            }
            else if (productBundleId == photoBundleId 
                || productBundleId == foodDressInBundleId 
                || productBundleId == dogSayHiBundleId)
            {
                if (smallGrid != null)
                {
                    productItemObj = smallGrid.gameObject.AddChild(uiDressStoreProductSmallItemObjectPrefab);
                }
            }
            if (productItemObj == null)
            {
                continue;
            }
            if (storeProductDatas[idx].BundleId == removeAdsBundleId 
                && !mStoreDebugMode 
                && !GamePluginManager.ShareManager.StoreKitCanRestore)
            {
                Vector3 pos = productItemObj.transform.localPosition;
                productItemObj.transform.localPosition = new Vector3(8, pos.y, pos.z);
            }
            
            var gameUIStoreProductButton = productItemObj.GetComponent<GameUIStoreProductSpriteButton>();
            gameUIStoreProductButton.onWidgetClicked += this.OnStoreProductButtonClicked;
            gameUIStoreProductButton.onWidgetPressed += this.OnStoreProductButtonPressed;
            
            gameUIStoreProductButton.UiAtlas = mDressStoreUIAtlas;
            
            UISprite[]  sprites = gameUIStoreProductButton.GetComponentsInChildren<UISprite>();
            foreach (var sprite in sprites)
            {
                if (sprite.atlas == null)
                {
                    sprite.atlas = mDressStoreUIAtlas;
                }
            }
            
            gameUIStoreProductButton.StoreProductData = storeProductDatas[idx];
            gameUIStoreProductButton.Depth = 100 + idx;
            
            gameUIStoreProductButton.name = String.Format("{0:D3}", idx) 
                + " StoreProduct - " 
                + storeProductDatas[idx].BundleId;
            mProductButtons.Add(gameUIStoreProductButton);
        }
        
        middleGrid.repositionNow = true;
        smallGrid.repositionNow = true;
        bigGrid.repositionNow = true;
    }
    
    
    private void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }
        
        Debug.LogWarning("XXXXXXXXXXXXX");
        
        gameUIStoreProductSpriteButton = (GameUIStoreProductSpriteButton)pButton;
        if (gameUIStoreProductSpriteButton.StoreProductData.IsContentsObtained)
        {
            if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
            {
                StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(
                    Localization.Get("txt_prompt_title_info"), 
                    Localization.Get("txt_prompt_info_store_unlocked"), 
                    Localization.Get("txt_prompt_button_ok"), 
                    null, 
                    null));
            }
            
            return;
        }
        
        if (gameUIStoreProductSpriteButton.mProductData.Name == "Full_Version") {
            ADManager.Instance.clameReward();
            if (!ADManager.Instance.isNextDay)
                {
                return;
            }else
            {
                this.skipVideo = true;
            }
        }
        else
        {
            this.skipVideo = false;
        }
        
        
        if (mGameStoreProductPurchase != null)
        {
            return;
        }
        
        if (this.skipVideo)
        {
            WatchTVCallBack();
        }else
        {
            CytarenSdk.PlayVideo(this.WatchTVCallBack);
        }
        
        
    }
    
    
    private void WatchTVCallBack()
    {
        GameObject  gameStoreProductPurchase = Instantiate(storeProductPurchaseObjectPrefab);
        if (gameStoreProductPurchase != null)
        {
            mGameStoreProductPurchase = gameStoreProductPurchase.GetComponent<GameStoreProductPurchase>();
            
            mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
            
            mPlayStatus = PlayStatus.StorePreview;
            
            StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(gameUIStoreProductSpriteButton.StoreProductData));
        }
    }
    
    
    private void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }
        
        pButton.Pressed = pIsDown;
        
        string  fullVersionBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        
        GameUIStoreProductSpriteButton  gameUiStoreProductButton = (GameUIStoreProductSpriteButton)pButton;
        if (gameUiStoreProductButton.StoreProductData.BundleId == fullVersionBundleId)
        {
            TweenScale  tweentScale = pButton.GetComponent<TweenScale>();
            if (tweentScale != null)
            {
                tweentScale.enabled = !pIsDown;
            }
        }
    }
    
    
    private void OnStoreProductProductProcessFinished()
    {
        mGameStoreProductPurchase = null;
        
        GameMainController.SharedController.RequestCleanAssets();
        
        UpdateStoreProductItemPriceLabels();
        
        
        mPlayStatus = PlayStatus.StorePlay;
    }
    
    public void UpdateStoreProductItemPriceLabels()
    {
        Debug.LogError("TRACE:: UpdateStoreProductItemPriceLabels() 2");

        if (mProductButtons == null)
        {
            return;
        }
        
        foreach (var item in mProductButtons)
        {
            item.UpdatePriceLabel();
        }
    }
    #endregion
}
