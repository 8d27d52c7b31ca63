/*
 * A Unity button component for one consumable item. It shows the remaining count, and when the
 * count is used up it shows either a lock sprite or, if a rewarded ad is ready, a get-free sprite.
 * Start loads the item data from the shared GameData, so the other members rely on Start having
 * run. ReduceOne and AddOne change the shared remaining count unless the item's limit is released,
 * then refresh the label and the lock state.
 */
using UnityEngine;

public class GameFeedButtonData : MonoBehaviour
{

    public UILabel mLabelNum;
    public UISprite mSpriteGetFree;
    public UISprite mSpriteLock;
    public GameConsumeCategory mConsumeID;

    /// <summary>
    /// mData and mItemData are set only in Start.
    /// </summary>
    GameData mData;
    ConsumeItemData mItemData;
    /// <summary>
    /// Cached result of the last UpdateLockFlag, read by isLock.
    /// </summary>
    bool mLock = false;


    void Start()
    {
        mData = GameData.SharedData;
        mItemData = mData.getConsumeItemData(mConsumeID);

        updateStatus();
    }

    public void updateStatus()
    {
        UpdateLockFlag();

        // The count label is refreshed only for items whose show type is HasShowCount.
        if (mItemData.ShowType == ConsumeShowType.HasShowCount)
        {
            int num = mData.GetConsumeRemainingCount(mConsumeID);
            setNum(num);
        }
    }

    public void ReduceOne()
    {
        if (mData.ConsumeCountLimitationIsReleased(mConsumeID))
        {
            return;
        }

        int num = mData.AddConsumeRemainingCount(mConsumeID, -1);
        setNum(num);

        // Lock state is checked again only when the count reaches exactly zero.
        if (num == 0)
        {
            UpdateLockFlag();
        }
    }

    public void AddOne()
    {
        if (mData.ConsumeCountLimitationIsReleased(mConsumeID))
        {
            return;
        }

        int num = mData.AddConsumeRemainingCount(mConsumeID, 1);
        setNum(num);
        // Lock state is always checked again, since adding can unlock a used-up item.
        UpdateLockFlag();
    }

    public void TempReleas()
    {
        mData.AddTempReleaseConsume(mConsumeID);
        UpdateLockFlag();
    }


    public bool isLock
    {
        get { return mLock; }
    }

    public bool IsGetFree
    {
        get { return TallenorAdRewardController.SharedController.IsRvAdsReady(); }
    }

    public void setNum(int num)
    {
        if (mLabelNum == null)
        {
            return;
        }

        // Counts above 99 are capped for display: 150 shows "99+", while 99 shows "99".
        if (num > 99)
        {
            mLabelNum.text = "99+";
        }
        else
        {
            mLabelNum.text = num.ToString();
        }


    }

    public void setLockActive(bool active)
    {
        mSpriteLock.gameObject.SetActive(active);
    }

    public void setFreeActive(bool active)
    {
        mSpriteGetFree.gameObject.SetActive(active);
    }
    /// <summary>
    /// An impression event is sent only when a sprite goes from hidden to shown. Repeated calls
    /// while the same sprite is already visible send nothing more.
    /// </summary>
    public void UpdateLockFlag()
    {
        mLock = !GameData.SharedData.ConsumeHasRemainingCount(mConsumeID);
        if (mLock)
        {
            
            if (IsGetFree)
            {
                mSpriteLock.gameObject.SetActive(false);
                if (!mSpriteGetFree.gameObject.activeSelf)
                {
                    mSpriteGetFree.gameObject.SetActive(true);
                    GameMainController.ActivitiesNumberCount("Video_Item_Available_Impression",
                        GameMainController.SharedController.CurSceneName, name);
                }
            }
            else
            {
                mSpriteGetFree.gameObject.SetActive(false);
                if (!mSpriteLock.gameObject.activeSelf)
                {
                    mSpriteLock.gameObject.SetActive(true);
                    GameMainController.ActivitiesNumberCount("Video_Item_Not_Available_Impression",
                        GameMainController.SharedController.CurSceneName, name);
                }
            }
        }
        else
        {
            mSpriteLock.gameObject.SetActive(false);
            mSpriteGetFree.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the lock sprite's visibility, unlike isLock. While a rewarded ad is ready the item can
    /// be locked but the lock sprite hidden.
    /// </summary>
    public bool isLcokState
    {
        get { return mSpriteLock.isActiveAndEnabled; }
    }

    public bool isGetFreeState
    {
        get { return mSpriteGetFree.isActiveAndEnabled; }
    }
}
