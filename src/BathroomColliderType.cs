/// <summary>
/// 洗澡中所有碰撞器的Tag
/// </summary>
public enum BathroomColliderType
{
    /// <summary>
    /// 无
    /// </summary>
    None,

    /// <summary>
    /// 毛巾类型Tag
    /// </summary>
    LeafType,

    /// <summary>
    /// 洗发精
    /// </summary>
    Shampoo,

    /// <summary>
    /// 身体
    /// </summary>
    Body,

    /// <summary>
    /// 头发
    /// </summary>
    Hair,
}
