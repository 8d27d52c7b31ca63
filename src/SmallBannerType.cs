/// <summary>
/// Banner positions: Top is zero and therefore the default, and Bottom is one.
/// </summary>
public enum SmallBannerType
{
    Top = 0,
    Bottom = 1
}
