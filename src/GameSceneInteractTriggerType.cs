/*
 * Flags trigger types, where All = 3 is InArea (1) combined with ReachLocation (2).
 */
using System;
using UnityEngine;

[Serializable]
[Flags]
public enum GameSceneInteractTriggerType
{
    None = 0,
    InArea = 1,
    ReachLocation = 2,
    All = 3
}
