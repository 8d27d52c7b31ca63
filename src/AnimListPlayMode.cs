/// <summary>
/// chioce game play animation range
/// </summary>
public enum AnimListPlayMode
{
    /// <summary>
    /// By structVeterinaryWindowBoyAnimData.loopCounts play list one by one once,release unUsed asset
    /// </summary>
    OneByOneOnce,

    /// <summary>
    ///By structVeterinaryWindowBoyAnimData.loopCounts play list one by one once, release play asset
    /// </summary>
    OneByOneCycle,

    /// <summary>
    /// play ramdom animations list by times and dontrelease
    /// </summary>
    RandomList,

    /// <summary>
    /// play the list one by one, each animation once
    /// </summary>
    OneAnim
}
