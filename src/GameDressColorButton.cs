/*
 * Drives the dress color panel for one bound dress item through a lazily created shared instance.
 * Init must run first: it creates both color maps, finds the panel tagged UIPanel_Color,
 * subscribes every GameUISpriteIDButton under it and marks the default button pressed. Setting
 * ItemData finds the item's renderer in the dress controller's map, records its first-seen and
 * current _Discolor, and highlights the matching button. Clicks made while the bar is shown
 * recolor every material of that renderer, store the color by item name and send an analytics
 * event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

public class GameDressColorButton
{
    /// <summary>
    /// Single instance created on first access; the class is not a MonoBehaviour.
    /// </summary>
    private static GameDressColorButton mColorController;

    private GameObject mDressColorObj;
    private Animation mColorBarAnim;

    private SkinnedMeshRenderer mSkinnedMeshRenderer;

    private TallenorDressIconCategoryItemData mItemData;

    /// <summary>
    /// Per item name, the _Discolor read the first time that item was bound; the default button
    /// restores it.
    /// </summary>
    private Dictionary<string, Color> mStyleItemDefaultColor;
    /// <summary>
    /// Per item name, the last color applied or read back; UpdateButtonState uses it to pick the
    /// highlighted button.
    /// </summary>
    private Dictionary<string, Color> mStyleItemSetColor;

    private TallenorUIWidget<TallenorUISpriteButtonData> mCurrSelectedColorButton;
    private TallenorUIWidget<TallenorUISpriteButtonData> mDefaultColorButton;

	public GameDressColorButton()
	{

	}
	public static GameDressColorButton SharedController
	{
		get{
			if(mColorController == null)
			{
				mColorController = new GameDressColorButton();
			}
			return mColorController;
		}
		
	}

    public void Init()
    {
        mStyleItemDefaultColor = new Dictionary<string, Color>();
        mStyleItemSetColor = new Dictionary<string, Color>();

		mDressColorObj = GameObject.FindWithTag("UIPanel_Color");
        // When no tagged object exists, mColorBarAnim stays null and ShowColorBar returns at once.
        if (mDressColorObj)
        {
            mColorBarAnim = mDressColorObj.GetComponentInChildren<Animation>();
        }

        GameUISpriteIDButton[] spriteButtonList = mDressColorObj.GetComponentsInChildren<GameUISpriteIDButton>();

        foreach (GameUISpriteIDButton next in spriteButtonList)
        {
            next.onWidgetClicked += OnSpriteButtonClicked;

            // Assigning through the property also marks this button pressed.
            if (next.buttonId == GameButtonId.Dress_Color_Default)
            {
                defaultColorButton = next;
            }
        }
       
    }

    public TallenorDressIconCategoryItemData ItemData
    {
        get{return mItemData;}
        set
        {
            // Clearing the renderer makes UpdateSkinnedMeshRenderer look up the new item's
            // renderer instead of keeping the previous item's.
            mSkinnedMeshRenderer = null;

            mItemData = value;            
            UpdateSkinnedMeshRenderer();

            string itemName = mItemData.itemInfo.name;
            // The default is captured only on the first bind, so rebinding a recolored item keeps
            // its original color as default.
            if (!mStyleItemDefaultColor.ContainsKey(itemName) && mSkinnedMeshRenderer != null)
            {
                mStyleItemDefaultColor.Add(itemName, mSkinnedMeshRenderer.material.GetColor("_Discolor"));
            }         

            if (mSkinnedMeshRenderer != null)
            {
                // The stored color is refreshed from the material, so an item recolored to red and
                // rebound reads red back.
                mStyleItemSetColor[mItemData.itemInfo.name] = mSkinnedMeshRenderer.material.GetColor("_Discolor");
            }
            UpdateButtonState();
        }
    }

    private bool isBarShow
    {
        get;set;
    }

    public void ShowColorBar(bool pShow)
    {
        if (mColorBarAnim == null)
        {
            return;
        }
        if(!pShow)
        {
            // Hiding unbinds the item, so the UpdateButtonState call below returns false and
            // leaves the buttons unchanged.
            mSkinnedMeshRenderer = null;
            mItemData = null;
        }
        UpdateButtonState();
        // The animation plays only on a real change of state, while the buttons are refreshed on
        // every call.
        if (isBarShow == pShow)
        {           
            return;
        }

        isBarShow = pShow;
  
        string animName = !isBarShow ? "Panel_DressColorBar_Disappear" : "Panel_DressColorBar_Appear";
        mColorBarAnim.Play(animName);
    }
        
    private void ChangeCurrentItemColor(Color pColor)
    {        
        UpdateSkinnedMeshRenderer();

        if (mSkinnedMeshRenderer == null)
        {
            Debug.LogWarning("Can't find SkinnedMeshRenderer for ColorSlider");
            return;
        }
        // Every material of the renderer gets the color, not only the first.
        foreach (Material mat in mSkinnedMeshRenderer.materials)
        {
            mat.SetColor("_Discolor", pColor);
        }
        mStyleItemSetColor[mItemData.itemInfo.name] = pColor;  
    }

    private void UpdateSkinnedMeshRenderer()
    {
        // The renderer is found only when the dress controller holds an entry under the item's
        // name; otherwise it stays null.
        if(mSkinnedMeshRenderer == null && mItemData != null && TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers.ContainsKey(mItemData.itemInfo.name))
            mSkinnedMeshRenderer = TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers[mItemData.itemInfo.name];
    }

    private void SwitchColorButton(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (mCurrSelectedColorButton != null)
        {           
            mCurrSelectedColorButton.Pressed = false;
            // The first child of a button is shown while that button is selected and hidden
            // otherwise.
            var currentSwitcher = mCurrSelectedColorButton.transform.GetChild(0);
            if (currentSwitcher)
            {
                currentSwitcher.gameObject.SetActive(false);
            }
        }
        mCurrSelectedColorButton = pButton;
        if (mCurrSelectedColorButton != null)
        {
            mCurrSelectedColorButton.Pressed = true;
            var currentSwitcher = mCurrSelectedColorButton.transform.GetChild(0);
            if (currentSwitcher)
            {
                currentSwitcher.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        // While the bar is hidden, clicks change neither the highlight nor the color.
        if (!isBarShow)
        {
            return; 
        }
        SwitchColorButton(pButton);

        if (!(pButton is IGameUIButtonIdentifier))
        {
            return;
        }

        // sColor is only the analytics label; an id matched by no case keeps "green" and still
        // sends the event.
        string sColor = "green";

        #region is IGameUIButtonIdentifier
        switch (((IGameUIButtonIdentifier)pButton).ButtonId)
        {
            case GameButtonId.Dress_Color_Default:
                sColor = "default";
                ChangeCurrentItemColor(GetDefaultColor());

                break;

            case GameButtonId.Dress_Color_Green:
                
                sColor = "green";
                ChangeCurrentItemColor(Color.green);
                break;

            case GameButtonId.Dress_Color_Blue:
                
                sColor = "blue";
                ChangeCurrentItemColor(Color.blue);
                break;

            case GameButtonId.Dress_Color_Yellow:
                
                sColor = "yellow";
                ChangeCurrentItemColor(Color.yellow);
                break;

            case GameButtonId.Dress_Color_Red:
                
                sColor = "red";
                ChangeCurrentItemColor(Color.red);
                break;

         
        }
        #endregion
        Dictionary<string, object> tEventParams = new Dictionary<string, object>();
        tEventParams.Add("Click", sColor);
        // Each click handled past the checks above reports "Dress_up_colors" with the color name
        // under "Click".
        TallenorAdRewardController.SharedController.ActivitiesNumberCount("Dress_up_colors", tEventParams);
    }

    private Color GetDefaultColor()
    {
        Color resultColor = default(Color);
        if (mItemData != null && mStyleItemDefaultColor.ContainsKey(mItemData.itemInfo.name))
        {
            resultColor = mStyleItemDefaultColor[mItemData.itemInfo.name];
            // Alpha is zeroed, so a captured (1, 0.5, 0, 1) is returned as (1, 0.5, 0, 0).
            resultColor.a = 0;            
        }
        return resultColor;
    }

    private TallenorUIWidget<TallenorUISpriteButtonData> defaultColorButton
    {
        get{return mDefaultColorButton;}
        set{
            mDefaultColorButton = value;
            mDefaultColorButton.Pressed = true;
        }
    }

    public bool UpdateButtonState()
    {
        if (mItemData == null)
        {
            return false;
        }

        Color itemSetColor = default(Color);
        if (mStyleItemSetColor.ContainsKey(mItemData.itemInfo.name))
        {
            itemSetColor = mStyleItemSetColor[mItemData.itemInfo.name];
        }

        // Checks run green, blue, yellow, red, then default, using exact Equals, so a color
        // matching none of them leaves the default button highlighted.
        GameButtonId matchedButtonId = GameButtonId.Dress_Color_Default;

        if (itemSetColor.Equals(Color.green))
        {
            matchedButtonId = GameButtonId.Dress_Color_Green;
        }
        else if (itemSetColor.Equals(Color.blue))
        {
            matchedButtonId = GameButtonId.Dress_Color_Blue;
        }
        else if (itemSetColor.Equals(Color.yellow))
        {
            matchedButtonId = GameButtonId.Dress_Color_Yellow;
        }
        else if (itemSetColor.Equals(Color.red))
        {
            matchedButtonId = GameButtonId.Dress_Color_Red;
        }
        else if (itemSetColor.Equals(GetDefaultColor()))
        {
            matchedButtonId = GameButtonId.Dress_Color_Default;
        }

        // Each button whose id matches is switched to, which releases the previously selected one.
        GameUISpriteIDButton[] spriteButtonList = mDressColorObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton next in spriteButtonList)
        {
            if(next.buttonId == matchedButtonId)
				SwitchColorButton(next);
        }
		return true;
    }
	
}
