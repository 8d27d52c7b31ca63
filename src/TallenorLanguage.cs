/// <summary>
/// Language choices, numbered from zero starting with English.
/// </summary>
public enum TallenorLanguage
{
    English,
    ChineseSimplified,
    Japanese,
    Korean,
    ChineseTraditional
}
