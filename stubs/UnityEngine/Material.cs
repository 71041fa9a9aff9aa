// Stand-in for UnityEngine's Material and Shader (Unity is not available here): plain property holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
            name = "Default-Material";
            colors["_Color"] = Color.white;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        private Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>Every name is found: the same Shader object for the same name, null for an empty name.</summary>
        public static Shader Find(string shaderName)
        {
            if (string.IsNullOrEmpty(shaderName))
            {
                return null;
            }
            Shader shader;
            if (!found.TryGetValue(shaderName, out shader))
            {
                shader = new Shader(shaderName);
                found[shaderName] = shader;
            }
            return shader;
        }
    }
}
