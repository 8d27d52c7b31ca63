/// <summary>
/// 背景音乐类型
/// </summary>
public enum GameBgMusicType
{
    /// <summary>
    /// 延续之前背景音乐
    /// </summary>
    Default,

    /// <summary>
    /// Default is 0, so a field left unset keeps the current music. Values count up by position, so
    /// append new ones after Bedroom_Radio.
    /// </summary>
    MapAndHome,

    Spa,

    DressUpScene,

    MakeUpScene,

    /// <summary>
    /// 跳舞背景音乐，触摸监控
    /// </summary>
    Dance_Music,

    /// <summary>
    /// 跳舞记者相机进入效果音
    /// </summary>
    Dance_Entrance,

    /// <summary>
    /// 跳舞人物选择音效
    /// </summary>
    Dance_Select,

    /// <summary>
    /// 跳舞结束音效
    /// </summary>
    Dance_Finished,

    PhotoAndStoreScene,

    Store,

    /// <summary>
    /// 赛车游戏背景音乐
    /// </summary>
    Race,

	Bedroom_Radio
}
