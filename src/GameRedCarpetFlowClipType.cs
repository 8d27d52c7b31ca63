/*
 * Serializable flow clips: red carpet steps are 1 to 5 and wall-sign clips are 6 and 7.
 */
using System;
using UnityEngine;

[Serializable]
public enum GameRedCarpetFlowClipType
{
    None = 0,
    RedCarpet_CarEnter = 1,
    RedCarpet_OpenDoor = 2,
    RedCarpet_GotoffCar = 3,
    RedCarpet_CloseDoor = 4,
    RedCarpet_ShowPose = 5,
    WallSignIn = 6,
    WallSigning = 7
}
