/// <summary>
/// Immutable pair of a background music name and its playback volume, which defaults to 0.7 when
/// the constructor is given none.
/// </summary>
public class GameBgMusicContentInfo
{
    private string mBgMusicName;
    private float mBgMusicVolum = 0.7f;

    public GameBgMusicContentInfo(string pBgMusicName, float pBgMusicVolum = 0.7f)
    {
        mBgMusicName = pBgMusicName;
        mBgMusicVolum = pBgMusicVolum;
    }

    public string BgMusicName
    {
        get { return mBgMusicName; }
    }

    public float BgMusicVolum
    {
        get { return mBgMusicVolum; }
    }
}
