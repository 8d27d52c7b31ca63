using UnityEngine;

/// <summary>
/// Values are explicit and run 0..28 with no gaps: Clinic takes 2..9, Race 10..14 and Bedroom
/// 15..26.
/// </summary>
public enum GameCharacterAnimType
{
    None = 0,

    Common_Idle = 1, //common

    Clinic_idle = 2, //clinic_idle
    Clinic_pain_0 = 3, //clinic_pain_0
    Clinic_pain_1 = 4, //clinic_pain_1
    Clinic_EatMedicine = 5, //clinic_EatMedicine
    Clinic_Happy_1 = 6,
    Clinic_Happy_2 = 7,
    Clinic_Finished = 8, //clinic_finished
    Clinic_TapPuppy = 9, 
    Race_Idle = 10, //race_idle
    Race_Jump = 11, //race_jump
    Race_Run = 12, //race_run
    Race_Fallover = 13, //race_fallover
    Race_Win = 14,
    Bedroom_Idle = 15, //bedroom_idle
    Bedroom_Sleep = 16, //bedroom_sleep
    Bedroom_Lie = 17, //bedroom_Lie
    Bedroom_LieBy = 18, //bedroom_LieBy
    Bedroom_IdleToLie = 19, //bedroom_IdleToLie
    Bedroom_LieToSleep = 20, //bedroom_LieToSleep
    Bedroom_SleepToLie = 21, //bedroom_SleepToLie
    Bedroom_SleepToWake = 22, //bedroom_SleepToWake
    Bedroom_Cubs = 23, // Bedroom_Cubs
    Bedroom_Nipple = 24, // Bedroom_Nipple
    Bedroom_Nipple01 = 25, // Bedroom_Nipple01
    Bedroom_NO = 26, // Bedroom_NO
    FeedPose01 = 27, // Feedpose01
    FeedEatby = 28, // FeedEatby
}
