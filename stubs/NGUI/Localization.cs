// Stand-in for NGUI: only the members this game calls.

/// There is no language file here: a key stands for its own text.
public static class Localization
{
    public static string Get(string key)
    {
        return key;
    }
}
