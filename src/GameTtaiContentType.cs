/*
 * Serializable content type: None at zero, or Scene at one.
 */
using System;
using UnityEngine;

[Serializable]
public enum GameTtaiContentType
{
    None = 0,    
    Scene = 1
}
