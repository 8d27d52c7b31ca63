/// <summary>
/// 广告商城产品的ID，每个广告等级对应的ID
/// </summary>
public enum ADStoreID
{
    /// <summary>
    /// Members are numbered from zero in this order, so reordering them shifts their values.
    /// </summary>
    doctor, 

    park,

    spa,

    photobooth,

    food_clothes,

    allpuppies,

    fullversion
}
