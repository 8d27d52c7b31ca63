// Stand-in for NGUI: only the members this game calls.

/// A sprite out of an atlas, named by spriteName.
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}
