/// <summary>
/// chioce game play animation range
/// </summary>
public enum GameAnimsPlayMode
{
    /// <summary>
    /// play ramdom in this animation object
    /// </summary>
    RandomNormal,

    /// <summary>
    /// play lastone
    /// </summary>
    RandomDefferent,

    /// <summary>
    /// dispaly in turn
    /// </summary>
    OneByOne
}
