/// <summary>
/// Platform choices, with Unknown as the zero and default value.
/// </summary>
public enum TallenorPlatform
{
    Unknown,
    iOS,
    Amazon,
    GooglePlay,
    WP8
}
