/*
 * Defines 26 body slots numbered contiguously from 0 to 25, with left and right pairs for eyes,
 * ears and arm parts. It also declares two widget contracts for the dress UI. Both widgets carry
 * settable item data and a Selected flag, and icon widgets add an IsNew flag.
 */
using UnityEngine;

namespace RenreRia.DressOrganization
{
    public enum TallenorDressSlot
    {
        Hat = 0,
        Hair = 1,
        Face = 2,
        EyeLeft = 3,
        EyeRight = 4,
        EarLeft = 5,
        EarRight = 6,
        Mouth = 7,
        Ear = 8,
        Neck = 9,
        Chest = 10,
        Waist = 11,
        Abdomen = 12,
        Back = 13,
        UpperArmLeft = 14,
        UpperArmRight = 15,
        ElbowLeft = 16,
        ElbowRight = 17,
        LowerArmLeft = 18,
        LowerArmRight = 19,
        WristLeft = 20,
        WristRight = 21,
        HandLeft = 22,
        HandRight = 23,
        Foot = 24,
        Tail = 25
    }

    public interface ITallenorUIDressCategoryWidget
    {
        TallenorUIDressCategoryData ItemData { get; set; }
        bool Selected { get; set; }
    }

    public interface ITallenorUIDressIconWidget
    {
        TallenorDressIconCategoryItemData ItemData { get; set; }
        bool Selected { get; set; }
        bool IsNew { get; set; }
    }
}
