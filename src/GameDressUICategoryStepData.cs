/*
 * Holds one step of a dress-up category flow: a slot state accumulated from earlier steps, and a
 * map from UI categories to the icon items available in them. Callers register icon lists per
 * category, then test category packs or single icon items against the accumulated slot state. They
 * read back the combined dressed state through DressedSlotInfo. When no category is registered,
 * that is the accumulated state; otherwise the shared dress controller is asked for each
 * category's dressed slot info and the results are merged.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using RenreRia.DressOrganization;


class GameDressUICategoryStepData
{
    public GameDressUICategoryStepData()
    {
        // Starts from an empty slot state: mask code zero and a 32-entry layer array.
        this.LastStepDressedSlotInfo = new TallenorDressSlotItemInfo();
        this.LastStepDressedSlotInfo.slotMaskCode = 0;
        this.LastStepDressedSlotInfo.slotLayerMaskCodes = new byte[32];

        this.AvailableIconItemDatas = new Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>>();
    }


    TallenorDressSlotItemInfo LastStepDressedSlotInfo { get; set; }

    Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>> AvailableIconItemDatas { get; set; }

    /// <summary>
    /// A null category, or a null or empty list, is ignored, so every stored entry has at least one
    /// item. A category already present has its list replaced, not extended.
    /// </summary>
    public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData, List<TallenorDressIconCategoryItemData> pIconItemDatas)
    {
        if (pUICategoryData == null)
        {
            return;
        }

        if (pIconItemDatas == null || pIconItemDatas.Count <= 0)
        {
            return;
        }

        if(this.AvailableIconItemDatas.ContainsKey(pUICategoryData))
        {
            this.AvailableIconItemDatas[pUICategoryData] = pIconItemDatas;
        }
        else
        {
            this.AvailableIconItemDatas.Add(pUICategoryData, pIconItemDatas);
        }
    }

    /// <summary>
    /// Returns null for a category that was never registered, so callers must check before
    /// iterating.
    /// </summary>
    public List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData)
    {
        if (this.AvailableIconItemDatas.ContainsKey(pUICategoryData) == false)
        {
            return null;
        }

        return this.AvailableIconItemDatas[pUICategoryData];
    }


    /// <summary>
    /// Gives null rather than an empty list when nothing is registered. Otherwise it gives a fresh
    /// copy of the keys, so callers can change it without touching the map.
    /// </summary>
    public List<TallenorUIDressCategoryData> AvailableUICategoryDatas
    {
        get
        {
            if (this.HasAvailableIconItemData == false)
            {
                return null;
            }

            return new List<TallenorUIDressCategoryData>(this.AvailableIconItemDatas.Keys);
        }
    }

    public bool HasAvailableIconItemData
    {
        get
        {
            return this.AvailableIconItemDatas.Count > 0;
        }
    }

    /// <summary>
    /// Merges the other slot info into the accumulated state, which both compatibility checks then
    /// use.
    /// </summary>
    public void AddDressedSlotInfo(TallenorDressSlotItemInfo pOtherSlotInfo)
    {
        this.LastStepDressedSlotInfo.AddSlotItemInfo(pOtherSlotInfo);
    }

    public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pCategoryData)
    {
        return this.LastStepDressedSlotInfo.IsCompatible(pCategoryData.LinkedSlotItemInfo);
    }

    public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData)
    {
        return this.LastStepDressedSlotInfo.IsCompatible(pItemData.linkedSlotItemInfo);
    }


    /// <summary>
    /// With categories A and B registered, the result is the object returned for A, with B's info
    /// merged into it.
    /// </summary>
    public TallenorDressSlotItemInfo DressedSlotInfo
    {
        get
        {
            if (this.AvailableIconItemDatas.Count <= 0)
            {
                return this.LastStepDressedSlotInfo;
            }

            TallenorDressSlotItemInfo ResultInfo = null;
            TallenorDressController theController = TallenorDressController.SharedController;

            foreach (var pCatData in this.AvailableIconItemDatas.Keys) {
                TallenorDressSlotItemInfo pCurInfo = theController.CollectDressedUICategorySlotInfo(pCatData);

                if (ResultInfo == null)
                {
                    ResultInfo = pCurInfo;
                }
                else
                {
                    ResultInfo.AddSlotItemInfo(pCurInfo);
                }
            }

            return ResultInfo;
        }
    }
}
