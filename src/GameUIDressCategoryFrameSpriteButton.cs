/*
 * A dress category button that shows a category icon inside a frame sprite, with both drawn from
 * one atlas. Assigning ItemData copies the icon and frame sprite names into the button and applies
 * them. Selected maps directly onto the base button's pressed state.
 */
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/UI/Dress Item - (Button) Category")]
public class GameUIDressCategoryFrameSpriteButton : TallenorUIFrameSpriteButton, ITallenorUIDressCategoryWidget
{
	private TallenorUIDressCategoryData mUICategoryData;
    public GameObject newFlag;

	public UIAtlas ItemUiAtlas
	{
		get
		{
			// Falls back to the frame's atlas when the icon sprite has none.
			return this.target.atlas ?? frameTarget.atlas;
				
		}
		set
		{
			// Assigns only on change, so an atlas already in place is not set again.
			if (this.target.atlas != value){
				this.target.atlas = value;
			}
			if (frameTarget.atlas != value){
				frameTarget.atlas = value;
			}
		}
	}

	public TallenorUIDressCategoryData ItemData
	{
		get
		{
			return this.mUICategoryData;
		}
		set
		{
			this.mUICategoryData = value;
			// 设置这一类的图标资源.
			TallenorUIFrameSpriteButtonData tUIItemData = (TallenorUIFrameSpriteButtonData)this.mUICategoryData.UIItemData;
			this.contentData.sprite = tUIItemData.sprite;
			this.contentData.frameNormalSprite = tUIItemData.frameNormalSprite;  
			this.contentData.frameSelectedSprite = tUIItemData.frameSelectedSprite;
			
			this.target.spriteName = this.contentData.sprite;
			// The frame starts with its normal sprite; the selected sprite is only stored.
			this.frameTarget.spriteName = this.contentData.frameNormalSprite;
			if (this.pixelSnap)
			{
				this.target.MakePixelPerfect();
				this.frameTarget.MakePixelPerfect();
			}
		}
	}

	public bool Selected
	{
		get
		{
			return this.Pressed;
		}
		set
		{
			this.Pressed = value;
		}
	}
}
