using UnityEngine;

/// <summary>
/// Obstacle_Bridge02 is 4, the tutorial obstacles follow at 5..8, and Obstacle_Window is 9.
/// </summary>
public enum GameRaceObstacleId
{
    Obstacle_Bone = 0,
    Obstacle_Bridge = 1,
    Obstacle_Hurdles = 2,
    Obstacle_Finished = 3,
    Obstacle_Bridge02 = 4,

    Obstacle_Tutorial_01 = 5,
    Obstacle_Tutorial_02 = 6,
    Obstacle_Tutorial_03 = 7,
    Obstacle_Tutorial_04 = 8,

    Obstacle_Window = 9
}
