/// <summary>
/// Values are implicit and count up from None = 0, so FireWork_Audio is 1. Unity stores enum fields
/// as integers. Inserting or reordering entries shifts every later value and changes which clip
/// saved scenes and prefabs ask for, so add new clips at the end.
/// </summary>
public enum GameAudioClipType
{
    /// <summary>
    /// Nothing 
    /// </summary>
    None,

    /// <summary>
    /// FireWork 烟花出现
    /// </summary>
    FireWork_Audio,

    /// <summary>
    /// AllComplete 全部完成
    /// </summary>
    AllCompleteAudio,

    /// <summary>
    /// BrushMove 洗澡，刷子
    /// </summary>
    Shower_BrushMoveAudio,

    /// <summary>
    /// BrushMoveDrop 洗澡,刷子滴下
    /// </summary>
    Shower_BrushDropAudio,

    /// <summary>
    /// ShampooMove 洗澡，沐浴液
    /// </summary>
    Shower_ShampooMoveAudio,

    /// <summary>
    /// ShowerWorkAudio 洗澡，淋浴
    /// </summary>
    Shower_ShowerWorkAudio,

    /// <summary>
    /// TowelWorkAudio 洗澡，毛巾
    /// </summary>
    Shower_TowelWorkAudio,

    /// <summary>
    /// PerfumbWork 洗澡，香水
    /// </summary>
    Shower_PerfumeWorkAudio,

    /// <summary>
    /// ToolFinished 洗澡，工具完成
    /// </summary>
    Shower_ToolFinishedAudio,

    /// <summary>
    /// Star 洗澡，出现星星
    /// </summary>
    Shower_StarsAudio,

    /// <summary>
    /// TapBubble 洗澡，点击泡泡
    /// </summary>
    Shower_TapBubbleAudio,

    /// <summary>
    /// ClipThornAudioClip 小兵，看病，骨头
    /// </summary>
    Clinic_ClipThornAudioClip,

    /// <summary>
    /// ThornDropAudioClip 小兵看病，骨头掉落
    /// </summary>
    Clinic_ThornDropAudioClip,

    /// <summary>
    /// SprayWorkAudioClip 小兵看病，喷壶
    /// </summary>
    Clinic_SprayWorkAudioClip,


    /// <summary>
    /// SyringWorkAudioClip 小兵看病，针管
    /// </summary>
    Clinic_SyringWorkAudioClip,

    /// <summary>
    /// HeatBeatAudioClip 小兵看病，心跳信号
    /// </summary>
    Clinic_HeatBeatAudioClip,

    /// <summary>
    /// SpliceBoneAudioClip 小兵看病，打骨头针
    /// </summary>
    Clinic_SpliceBoneAudioClip,

    /// <summary>
    /// XRayMoveAudioClip  小兵看病，X光机移动
    /// </summary>
    Clinic_XRayMoveAudioClip,

    /// <summary>
    /// XRayTipAudioClip  小兵看病，X光机提示
    /// </summary>
    Clinic_XRayTipAudioClip,

    /// <summary>
    /// KillBugsAudioClip  小兵看病，杀虫
    /// </summary>
    Clinic_KillBugsAudioClip,

    /// <summary>
    /// SingleCompleteAudioClip  小兵看病，单项完成
    /// </summary>
    Clinic_SingleCompleteAudioClip,

    /// <summary>
    /// SingleEffectAudioClip 小兵看病，单项效果音
    /// </summary>
    Clinic_SingleEffectAudioClip,

    /// <summary>
    /// EatMedicineAudioClip 小兵看病，吃药片
    /// </summary>
    Clinic_EatMedicineAudioClip,

    /// <summary>
    /// Pain1AudioClip 小兵看病，哇呜
    /// </summary>
    Clinic_Pain1AudioClip,

    /// <summary>
    /// Pain2AudioClip 小兵看病，嗷嗷
    /// </summary>
    Clinic_Pain2AudioClip,

    /// <summary>
    /// FireWorkAudioClip 小兵看病看完后的奖励烟花
    /// </summary>
    Clinic_FireWorkAudioClip,

    #region Race

    /// <summary>
    /// TimeReadyAudio 赛车，倒计时
    /// </summary>
    Race_TimeReadyAudio,

    /// <summary>
    /// TimeGOAudio 赛车，开始时GO
    /// </summary>
    Race_TimeGOyAudio,

    /// <summary>
    /// JumpAudio 赛车，小狗跳动
    /// </summary>
    Race_JumpAudio,

    /// <summary>
    /// CollideObstacleAudio 赛车，碰撞障碍
    /// </summary>
    Race_CollideObstacleAudio,


    /// <summary>
    /// GetBoneAudio 赛车，获得骨头
    /// </summary>
    Race_GetBoneAudio,

    /// <summary>
    /// FinishedAudio 赛车，完成时
    /// </summary>
    Race_FinishedAudio,

    /// <summary>
    /// SocreAddingAudio 赛车，分数累加
    /// </summary>
    Race_SocreAddingAudio,

    /// <summary>
    /// ShowPopupAudio 赛车，弹出提示窗口
    /// </summary>
    Race_ShowPopupAudio,

    /// <summary>
    /// GetGiftAudio 赛车，领取礼物
    /// </summary>
    Race_GetGiftAudio,

    /// <summary>
    /// WinAudio 赛车，获胜
    /// </summary>
    Race_WinAudio,

    /// <summary>
    /// common_GetGiftAudio  领取礼物
    /// </summary>
    common_GetGiftAudio,

    /// <summary>
    /// common_GiftEffectAudio  领取礼物，礼物出现时的音效
    /// </summary>
    common_GiftEffectAudio,

    /// <summary>
    /// Park_DropBoneOutAudio 公园，扔骨头出现
    /// </summary>
    Park_DropBoneOutAudio,

    /// <summary>
    /// fly plate out 
    /// </summary>
    Park_FlyPlateOutAudio,

    /// <summary>
    /// tennis ball out
    /// </summary>
    Park_TenissOutAudio,

    /// <summary>
    /// water gun water out
    /// </summary>
    Park_WaterGunWaterAudio,

    /// <summary>
    /// tap kiss
    /// </summary>
    Park_KissOutAudio,

    /// <summary>
    /// balloon exp
    /// </summary>
    Park_BalloonExpAudio,

    /// <summary>
    /// tap head
    /// </summary>
    Park_TapHeadAudio,

    Park_StandTapBodyAudio,

    /// <summary>
    /// tap body seat
    /// </summary>
    Park_SeatTapBodyAudio,

    /// <summary>
    /// touch puppy
    /// </summary>
    Park_TouchPuppyAudio,

    /// <summary>
    /// drop bone out
    /// </summary>
    Park_PlayDropBoneAudio,

    /// <summary>
    /// drop water out
    /// </summary>
    Park_PlayWaterAudio,

    /// <summary>
    /// flyplate and tenniss ready
    /// </summary>
    Park_PlayFlyPlateAndTenissReadyAudio,

    /// <summary>
    /// flyplate tenniss get
    /// </summary>
    Park_PlatFlyPlateAndTenissGetAudio,

    /// <summary>
    /// flyplate tenniss back
    /// </summary>
    Park_PlatFlyPlateAndTenissBackAudio,

    /// <summary>
    /// bigball out
    /// </summary>
    Park_PlayBigBallAudio,


    /// <summary>
    /// kiss out
    /// </summary>
    Park_PlayKissAudio,

    /// <summary>
    /// paper hat out
    /// </summary>
    Park_PlayPaperBoxAudio,

    /// <summary>
    /// balloon out
    /// </summary>
    Park_PlayBalloonAudio,

    /// <summary>
    /// balloon exp
    /// </summary>
    Park_PlayBalloonExpAudio,

    Park_HitPuppyHead,

	//feedroom
	Feed_LookTo,
	/// <summary>
	/// The #region opened at Race_TimeReadyAudio runs to the end of the enum. It only folds text in
	/// the editor and has no effect on the values.
	/// </summary>
	Feed_PourDogfood,
	Feed_PourMilk,
	Feed_PourEggs,
	Feed_PourSausage,
	Feed_PourBeef,
	Feed_Eat01,
	Feed_Eat02,
	Feed_Eat03,

	Bedroom_Clock_Click,
    Bedroom_Clock_Sound,
	Bedroom_Bear_Click,
	Bedroom_TableIamp_Click,
	Bedroom_Item_Down,
    /// <summary>
    /// These Feed entries come after the Bedroom ones. Moving them next to the other Feed entries
    /// would renumber everything from Bedroom_Clock_Click on.
    /// </summary>
    Feed_EatCake,
    Feed_EatIcecream,
    Feed_EatPopsicle
    
    #endregion

}
