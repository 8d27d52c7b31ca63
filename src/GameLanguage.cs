/// <summary>
/// Languages numbered implicitly from English = 0 through Russia = 5.
/// </summary>
public enum GameLanguage
{
    English = 0,
	ChineseSimplified,
    Japanese,
	Korean,
	ChineseTraditional,
	Russia,
}
