// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity is not available here): keeps materials, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;

        public bool enabled { get; set; } = true;

        /// <summary>This renderer's own material, a new default one made on first access.</summary>
        public Material material
        {
            get
            {
                if (shared == null)
                {
                    shared = new Material();
                    shared.name += " (Instance)";
                }
                return shared;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
