// Stand-in for the Edelweiss Decal System (not available here): keeps the projectors and the meshes added for them instead of building decal geometry.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    /// <summary>The decals object; shows what was projected through Projectors.</summary>
    public class DS_Decals : MonoBehaviour
    {
        public Transform CachedTransform
        {
            get { return transform; }
        }

        /// <summary>The projectors (with their meshes) of the last UpdateDecalsMeshes call.</summary>
        public List<DecalProjector> Projectors { get; private set; } = new List<DecalProjector>();

        /// <summary>How many times UpdateDecalsMeshes was called.</summary>
        public int UpdateCount { get; private set; }

        public void UpdateDecalsMeshes(DecalsMesh decalsMesh)
        {
            Projectors = new List<DecalProjector>(decalsMesh.Projectors);
            UpdateCount++;
        }
    }

    /// <summary>A mesh added for a projector, with the matrices it was added with.</summary>
    public class DecalProjectedMesh
    {
        public DecalProjectedMesh(Mesh mesh, Matrix4x4 worldToDecals, Matrix4x4 meshToWorld)
        {
            Mesh = mesh;
            WorldToDecals = worldToDecals;
            MeshToWorld = meshToWorld;
        }

        public Mesh Mesh { get; private set; }
        public Matrix4x4 WorldToDecals { get; private set; }
        public Matrix4x4 MeshToWorld { get; private set; }
    }

    public class DecalProjector
    {
        public DecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullAngle, float meshOffset, int uv1RectangleIndex, int uv2RectangleIndex)
        {
            Position = position;
            Rotation = rotation;
            Scale = scale;
            CullAngle = cullAngle;
            MeshOffset = meshOffset;
            UV1RectangleIndex = uv1RectangleIndex;
            UV2RectangleIndex = uv2RectangleIndex;
            Meshes = new List<DecalProjectedMesh>();
        }

        public Vector3 Position { get; private set; }
        public Quaternion Rotation { get; private set; }
        public Vector3 Scale { get; private set; }
        public float CullAngle { get; private set; }
        public float MeshOffset { get; private set; }
        public int UV1RectangleIndex { get; private set; }
        public int UV2RectangleIndex { get; private set; }

        /// <summary>The meshes added while this was the active projector.</summary>
        public List<DecalProjectedMesh> Meshes { get; private set; }

        /// <summary>Set by DecalsMeshCutter.CutDecalsPlanes while this was the active projector.</summary>
        public bool IsCut { get; internal set; }

        /// <summary>Set by DecalsMesh.OffsetActiveProjectorVertices while this was the active projector.</summary>
        public bool IsOffset { get; internal set; }
    }

    public class DecalsMesh
    {
        private readonly List<DecalProjector> projectors = new List<DecalProjector>();

        public DecalsMesh(DS_Decals decals)
        {
            Decals = decals;
        }

        public DS_Decals Decals { get; private set; }

        public IList<DecalProjector> Projectors
        {
            get { return projectors.AsReadOnly(); }
        }

        /// <summary>The last projector added (null when there is none).</summary>
        public DecalProjector ActiveProjector
        {
            get { return projectors.Count > 0 ? projectors[projectors.Count - 1] : null; }
        }

        public void AddProjector(DecalProjector projector)
        {
            projectors.Add(projector);
        }

        public void RemoveProjector(DecalProjector projector)
        {
            projectors.Remove(projector);
        }

        /// <summary>Adds the mesh (with its matrices) to the active projector.</summary>
        public void Add(Mesh mesh, Matrix4x4 worldToDecals, Matrix4x4 meshToWorld)
        {
            if (ActiveProjector == null)
            {
                throw new InvalidOperationException("No active projector to add a mesh to.");
            }
            ActiveProjector.Meshes.Add(new DecalProjectedMesh(mesh, worldToDecals, meshToWorld));
        }

        public void OffsetActiveProjectorVertices()
        {
            if (ActiveProjector != null)
            {
                ActiveProjector.IsOffset = true;
            }
        }
    }

    public class DecalsMeshCutter
    {
        public void CutDecalsPlanes(DecalsMesh decalsMesh)
        {
            if (decalsMesh.ActiveProjector != null)
            {
                decalsMesh.ActiveProjector.IsCut = true;
            }
        }
    }
}
