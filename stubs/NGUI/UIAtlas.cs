// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// An atlas of sprites; without art its material and texture are blank placeholders.
public class UIAtlas : MonoBehaviour
{
    private Material mMaterial;

    public Material spriteMaterial
    {
        get
        {
            if (mMaterial == null)
            {
                mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
                mMaterial.mainTexture = new Texture2D(2, 2);
            }
            return mMaterial;
        }
        set { mMaterial = value; }
    }

    public Texture texture
    {
        get { return spriteMaterial.mainTexture; }
    }
}
