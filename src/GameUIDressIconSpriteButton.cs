/*
 * A dress item icon button with select, lock, "get free" and new markers layered around its icon
 * sprite. Init looks for any marker not set in the inspector by scanning child sprites by name,
 * then reapplies the stored select, lock and new states so the markers match them. Locked chooses
 * between the lock marker and the get-free marker depending on whether a rewarded ad is ready.
 * Setting ItemData releases the previous item's atlas, loads the new item's atlas, and links the
 * item back to this button.
 */
using System;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

public class GameUIDressIconSpriteButton : TallenorUISpriteButton, ITallenorUIDressIconWidget
{
	/// <summary>
	/// UI Texture for Normal State
	/// </summary>
	public UITexture m_NormalBackground;
	/// <summary>
	/// UI Texture for Select State
	/// </summary>
	public UITexture m_SelectBackground;

	/// <summary>
	/// The UI Texture for Select Sign
	/// </summary>
	public UISprite selectTarget;
	/// <summary>
	/// Used to store selected state of item.
	/// </summary>
	private bool mIsSelected = false;

	/// <summary>
	/// The UI Texture for Lock Sign
	/// </summary>
	public UISprite lockTarget;
    public UISprite getFreeTarget;

	/// <summary>
	/// Used to store lock state of item.
	/// </summary>
	private bool mIsLocked = false;

    public UISprite newTarget;
    private bool mIsNew = false;

	private TallenorDressIconCategoryItemData mItemData;

	public bool Locked
	{
		get
		{
			return this.mIsLocked;
		}
		set
		{
			this.mIsLocked = value;
            this.UpdateLockFlag();
		}
	}

    public bool IsNew
    {
        get
        {
            return this.mIsNew;
        }
        set
        {
            this.mIsNew = value;
            if (null != this.newTarget)
            {
                this.newTarget.gameObject.SetActive(value);
            }
        }
    }

    bool mShowGetFree = false;

    public bool IsGetFreeShowed
    {
        get
        {
            return this.mShowGetFree;
        }
    }

    public void UpdateLockFlag()
    {
        if (this.mIsLocked)
        {
            // This true is overwritten on the next line; only the ad check decides.
            this.mShowGetFree = true;
            // When a rewarded ad is ready, a locked item shows the get-free marker instead of the
            // lock.
            this.mShowGetFree = TallenorAdRewardController.SharedController.IsRvAdsReady();
            if (this.mShowGetFree)
            {
                if (null != this.lockTarget)
                {
                    this.lockTarget.gameObject.SetActive(false);
                }

                if (null != this.getFreeTarget)
                {
                    this.getFreeTarget.gameObject.SetActive(true);
                }
            }
            else
            {
                if (null != this.lockTarget)
                {
                    this.lockTarget.gameObject.SetActive(true);
                }

                if (null != this.getFreeTarget)
                {
                    this.getFreeTarget.gameObject.SetActive(false);
                }
            }
            
        }
        else
        {
            // An unlocked item shows neither marker.
            this.mShowGetFree = false;
            if (null != this.lockTarget)
            {
                this.lockTarget.gameObject.SetActive(false);
            }

            if (null != this.getFreeTarget)
            {
                this.getFreeTarget.gameObject.SetActive(false);
            }
        }
    }
    

	public override int Depth
	{
		get
		{
			return base.Depth;
		}
		set
		{
			// Markers are layered relative to the icon: at depth 10, the select marker goes to 9
			// (behind the icon), lock and get-free go to 12, and the new marker goes to 13 on top.
			base.Depth = value;
			if (null != this.selectTarget)
			{
				this.selectTarget.depth = value - 1;
			}
			if (null != this.lockTarget)
			{
				this.lockTarget.depth = value + 2;
			}
            if (null != this.getFreeTarget)
            {
                this.getFreeTarget.depth = value + 2;
            }
            if (null != this.newTarget)
            {
                this.newTarget.depth = value + 3;
            }
		}
	}

	protected override void Init()
	{
		base.Init();

		// The scan runs only when at least one marker is missing, and it fills only the missing
		// ones.
		if (null == this.selectTarget || null == this.lockTarget || null == this.newTarget || null == this. getFreeTarget)
		{
			UISprite[] listChildSprite = this.GetComponentsInChildren<UISprite>(true);
			foreach (UISprite tSprite in listChildSprite)
			{
				// Skips the icon sprite itself so it is never taken as a marker.
				if (tSprite == this.target){
					continue;
				}
				string tLowerName = tSprite.name.ToLower();
				// The checks run in order and each sprite fills at most one slot; a sprite named
				// "SelectLock", for example, becomes the select marker if that slot is empty.
				if (null == this.selectTarget && tLowerName.Contains("select"))
				{
					this.selectTarget = tSprite;
				}
				else if (null == this.lockTarget && tLowerName.Contains("lock"))
				{
					this.lockTarget = tSprite;
				}
                else if (null == this.newTarget && tLowerName.Contains("new"))
                {
                    this.newTarget = tSprite;
                }
                else if (null == this.getFreeTarget && tLowerName.Contains("getfree"))
                {
                    this.getFreeTarget = tSprite;
                }
			}
		}
		// Running the setters again after the scan shows or hides the found markers to match the
		// stored flags.
		this.Selected = this.mIsSelected;
		this.Locked = this.mIsLocked;
        this.IsNew = this.mIsNew;
	}

	public TallenorDressIconCategoryItemData ItemData
	{
		get
		{
			return this.mItemData;
		}
		set
		{
			// 移除之前的数据.
			if (null != this.mItemData)
			{
				// 卸载图标资源.
				if (null != this.mItemData.linkedIconPackBundleData)
				{
					// Each UseUiAtlas made when an item is assigned is paired with this
					// UnuseUiAtlas when the item is replaced.
					this.mItemData.linkedIconPackBundleData.UnuseUiAtlas(this.mItemData.itemInfo.iconInUiAtlas);
				}
				// 清除图标资源.
				this.target.atlas = null;
				this.target.spriteName = null;
				// 清除关联节点.
				this.mItemData.linkedUiIconItem = null;
			}
			// 关联新的数据.
			this.mItemData = value;
			// A null value leaves the icon cleared: no atlas and no sprite.
			if (null != this.mItemData)
			{
				// 刷新图标.
				if (null != this.mItemData.linkedIconPackBundleData)
				{
					// Without bundle data the sprite name is still set, but the atlas is left as
					// it was.
					this.target.atlas = this.mItemData.linkedIconPackBundleData.UseUiAtlas(this.mItemData.itemInfo.iconInUiAtlas);
				}
				this.target.spriteName = this.mItemData.itemInfo.icon;
				// 关联节点.
				this.mItemData.linkedUiIconItem = this;
			}
		}
	}

	public bool Selected 
	{
		get
		{
			return this.mIsSelected;
		}
		set
		{
			this.mIsSelected = value;
			if (null != this.selectTarget)
			{
				this.selectTarget.gameObject.SetActive(value);
			}
			// Unlike the markers, the two backgrounds are not null-checked, so both must be
			// assigned.
			this.m_SelectBackground.gameObject.SetActive(value);
			this.m_NormalBackground.gameObject.SetActive(!value);
		}
	}
}
