/*
 * Serializable exclamation kinds with explicit values from None = 0 to GoToMiniScene = 4.
 */
using System;
using UnityEngine;

[Serializable]
public enum GameRedCarpetExclamationType
{
    None = 0,
    TakePhotos = 1,
    FanSigns = 2,
    WallSigns = 3,
    GoToMiniScene = 4
}
