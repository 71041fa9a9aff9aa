// Stand-in for UnityEngine's Mesh and MeshFilter (Unity is not available here): a mesh is only its bounds.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds { get; set; }

        /// <summary>A unit cube mesh (bounds centred on the origin, size 1,1,1); the prefab loader's `cube`.</summary>
        public static Mesh CreateCube()
        {
            var cube = new Mesh();
            cube.name = "Cube";
            cube.bounds = new Bounds(Vector3.zero, Vector3.one);
            return cube;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
