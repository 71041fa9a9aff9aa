// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity is not available here): keeps materials, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;
        // Instance id of the renderer that owns `shared` as its own copy; a copy made by
        // Instantiate makes its own again on first access, as Unity does.
        private int? instanceOwnerId;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                instanceOwnerId = null;
            }
        }

        /// <summary>This renderer's own material, copied from sharedMaterial (or a new default one) on first access.</summary>
        public Material material
        {
            get
            {
                int id = GetInstanceID();
                if (instanceOwnerId != id)
                {
                    shared = shared != null ? new Material(shared) : new Material();
                    shared.name += " (Instance)";
                    instanceOwnerId = id;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanceOwnerId = GetInstanceID();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
