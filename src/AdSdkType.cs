/// <summary>
/// 广告SDK类型选择
/// </summary>
public enum AdSdkType
{
    /// <summary>
    /// NONE is 0, the value of an unset field, so keep it first.
    /// </summary>
    NONE,

    OPPO,

    VIVO,

    MI,

    HUAWEI,

    PANGOLIN
}
