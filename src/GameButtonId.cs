/*
 * Numbers the game's UI buttons in blocks, each opening with an explicit value and counting up by
 * one. Inserting a member inside a block therefore renumbers every later member of that block. The
 * blocks are written out of numeric order but do not overlap, and only two pairs of names share a
 * value.
 */
using UnityEngine;

public enum GameButtonId
{
    None = 0,

    // Common
    Common_ForParent = 1,
    Common_Music,
    Common_Map,
    Common_Next,
    Common_Shoot,
    Common_Back,
    Common_Close,
    Common_Popup_Close,
    Common_SystemMenu,
    Common_Effect,
    /// <summary>
    /// Common_Scene_Up shares 10 with Common_Effect, so Common_Scene_Down is 11, and a switch
    /// cannot list both names as cases.
    /// </summary>
    Common_Scene_Up = Common_Effect,
    Common_Scene_Down,
    Common_Scene_Feed,
    Common_Scene_Bedroom,
    Common_Scene_Bathroom,
    Common_Store,
    Common_SelectPuppy,
    Common_TermsOfUse,

    // Main
    Main_Start = 21,

    // Map
    Map_Store = 50,
    Map_Dressup,
    Map_Photo,
    Map_Feed,
    Map_Bedroom,
    Map_Bathroom,
    Map_Clinic,
    Map_Park,
    Map_Race,
    Map_Home,
    /// <summary>
    /// The six puppy-select buttons run from 60 to 65, Map_Select_Close is 66 and Map_Select_OK is
    /// 67.
    /// </summary>
    Map_Select_Puppy1,
    Map_Select_Puppy2,
    Map_Select_Puppy3,
    Map_Select_Puppy4,
    Map_Select_Puppy5,
    Map_Select_Puppy6,
    Map_Select_Close,
    Map_Select_OK,

    // Dress
    Dress_Random = 31,
    Dress_Color_Default,
    Dress_Color_Green,
    Dress_Color_Blue,
    Dress_Color_Yellow,
    Dress_Color_Red,

    // Photo
    Photo_ModeSwitch = 42,
    Photo_CameraSwitch,
    Photo_ImageAlbum,
    Photo_ImagePrev,
    Photo_ImageNext,
    Photo_Effect,
    Photo_Save,

    // Store
    Store_Restore = 71,
    Store_Preview_Buy,
    /// <summary>
    /// Store_RemoveAds equals Store_Preview_Buy (72), and Store_Close continues at 73.
    /// </summary>
    Store_RemoveAds = Store_Preview_Buy,
    Store_Close,
    Store_Shop,
    Store_GodMode,
    Store_Mini_BuySucceed,

    // Share
    Share_PhotoAlbum = 81,
    Share_Mail,
    Share_Contest,
    Share_Facebook,
    Share_SinaWeibo,
    Share_Btn,
    Share_Closed,

    // Award
    Award_SignCenter = 91,
    Award_Tips,

    // SceneLock
    SceneLock_UnLock = 101,
    SceneLock_LeftTime,

    //Invitation
    Invitation_Go = 103,
    Invitation_Later,

    // Race
    Race_Pause = 110,
    Race_Pause_Continue,
    Race_Pause_Map,
    Race_Pause_Close,
    Race_Finish_Close,
    Race_Finish_OK,
    Race_Finish_Reset,

    // Face
    SelectFace = 130,

    // Tutorial
    Tutorial_GoDance = 131,
    Tutorial_GoFace,
    Tutorial_Colse,

    // Gutaus
    Gutaus_RateNow = 200,
    Gutaus_RateLate,
    Gutaus_Close,
    Gutaus_Point,

    // Close FeedBack
    FeedBack_Close = 204,

    // Feed
    Feed_Gift = 205,

    // Bathroom
    Bathroom_checklist_Open = 230,
    Bathroom_checklist_Close,

    // feed
    Feed_Prompt = 250,

    // up
    Map_PaintGame = 1000
}
