/*
 * Race sound kinds numbered contiguously from 0 to 10, eleven in all, usable as zero-based
 * indices.
 */
using UnityEngine;

public enum RaceAudioType
{
    TimeCutAudio = 0,
    GetCoinAudio = 1,
    GetFlyPropAudio = 2,
    GetPropAudio = 3,
    CollideObstacleAudio = 4,
    JumpAudio = 5,
    CrouchAudio = 6,
    CollideEndAudio = 7,
    ScoreAddingAudio = 8,
    FontUIFallEffectAudio = 9,
    ShowSysUIAudio = 10
}
