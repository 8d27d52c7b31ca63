/// <summary>
/// 道具信息获取时的显示类型
/// </summary>
public enum ConsumeShowType
{

    /// <summary>
    /// 产品没有隐藏，购买数不限制
    /// </summary>
    NoCountLimit,

    /// <summary>
    /// 产品隐藏了,购买数有限制
    /// </summary>
    HasHideCount,

    /// <summary>
    /// 产品没有隐藏，产品有购买次数限制
    /// </summary>
    HasShowCount

}
