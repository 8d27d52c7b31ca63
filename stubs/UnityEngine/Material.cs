// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is drawn: a material keeps its shader and the property values set on it by name.
    public class Material : Object
    {
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();
        private Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();

        // A blank placeholder, for art nobody registered.
        internal Material() : this(Shader.Find("Standard")) { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mColors = new Dictionary<string, Color>(source.mColors);
            mFloats = new Dictionary<string, float>(source.mFloats);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
            mVectors = new Dictionary<string, Vector4>(source.mVectors);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // An unset colour reads as (0, 0, 0, 0), as Unity gives for a missing property.
        public Color GetColor(string name)
        {
            Color c;
            return mColors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value) { mColors[name] = value; }

        public void SetFloat(string name, float value) { mFloats[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return mTextures.TryGetValue(name, out t) ? t : null;
        }

        public void SetTexture(string name, Texture value) { mTextures[name] = value; }


        public void SetVector(string name, Vector4 value) { mVectors[name] = value; }
    }
}
