/*
 * Unity layer indices, plus a flags mask whose bits are 1 shifted by the layer index, so Scene
 * covers Environment and SceneContent.
 */
using System;
using UnityEngine;

public enum GameLayer
{
    Default = 0,
    TransparentFX = 1,
    Ignore_Raycast = 2,
    Water = 4,
    UI = 8,
    Screen = 9,
    Dress_Effect = 10,
    Transition = 11,
    Environment = 12,
    SceneContent = 13,
    InteractArea = 14
}

[Flags]
public enum GameLayerMask
{
    None = 0,
    Environment = 4096, //(1 << 12)
    Scene = 12288, //(1 << 12) | (1 << 13)
}
