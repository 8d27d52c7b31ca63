// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// A widget showing one texture.
public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// Takes the texture's own size.
    public override void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}
