/*
 * Defines two small read-only records for scene playback: one holds an animation name with an
 * optional audio name, and the other holds an audio clip name with a start delay and an optional
 * clip type. Values are set only through the constructors and read back through getters.
 */
using UnityEngine;

public class GameSceneSimpleAnimData
{
    private string targetAnimName;
    private string targetAudioName;

    /// <summary>
    /// An omitted audio name is stored as an empty string, not null.
    /// </summary>
    public GameSceneSimpleAnimData(string pTargetAnimName, string pTargetAudionName = "")
    {
        targetAnimName = pTargetAnimName;
        targetAudioName = pTargetAudionName;
    }

    public string TargetAnimName { get { return targetAnimName; } }
    public string TargetAudionName { get { return targetAudioName; } }
}

public class GameSceneSimpleAudioData
{
    private string targetAudioName;
    private float targetAudioDelay;
    private GameAudioClipType targetAudioType;

    /// <summary>
    /// With this overload, TargetAudioType keeps GameAudioClipType's default value.
    /// </summary>
    public GameSceneSimpleAudioData(string pTargetAudioName, float pTargetAudioDelay = 0.0f)
    {
        targetAudioName = pTargetAudioName;
        targetAudioDelay = pTargetAudioDelay;
    }

    public GameSceneSimpleAudioData(GameAudioClipType pTargetAudioType, string pTargetAudioName, float pTargetAudioDelay = 0.0f)
    {
        targetAudioType = pTargetAudioType;
        targetAudioName = pTargetAudioName;
        targetAudioDelay = pTargetAudioDelay;
    }

    public string TargetAudioName { get { return targetAudioName; } }
    public float TargetAudioDelay { get { return targetAudioDelay; } }
    public GameAudioClipType TargetAudioType { get { return targetAudioType; } }
}
