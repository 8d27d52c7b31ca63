// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every name is found: one shader object per name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!sShaders.TryGetValue(name ?? "", out shader))
            {
                shader = new Shader();
                shader.name = name;
                sShaders[name ?? ""] = shader;
            }
            return shader;
        }
    }
}
