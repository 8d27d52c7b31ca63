using UnityEngine;

/// <summary>
/// None is 0 and the faces are one-based, so Face1..Face4 equal 1..4; Game_SelectFaceType_Out, the default, is 5.
/// </summary>
public enum GameSelectFaceType
{
    None = 0,
    Face1 = 1,
    Face2 = 2,
    Face3 = 3,
    Face4 = 4,
    Game_SelectFaceType_Out = 5,
}
