using UnityEngine;
using System.Collections.Generic;
using Edelweiss.DecalSystem;
using System;

namespace Assets.Scripts.Other.Spells.Factories
{
	public class ComplexBurnFactory
	{
		private Vector3 decalScale;
		private float distanceFromGround;
		private float cullAngle;
		private int maxDecals;
		private List<DecalProjector> projectors;

		private DS_Decals decals;
		private DecalsMesh decalsMesh;
		private DecalsMeshCutter decalsMeshCutter;
		private Matrix4x4 worldToDecalsMatrix;

		/// <summary>
		/// The constructore
		/// </summary>
		/// <param name="decalsPrefab">The prefab required for decals to be performed</param>
		/// <param name="decalScale">The vector scale of the decals</param>
		/// <param name="distFromGround">The distance from the ground the decals will be raycast from</param>
		/// <param name="cullAngle">Undetermined. Some angle value below which connections of the decals will not be performed.</param>
		/// <param name="maxDecals">Maximum number of decals present at runtime.</param>
		public ComplexBurnFactory (GameObject decalsPrefab, Vector3 decalScale, float distFromGround, float cullAngle, int maxDecals)
		{
			this.decalScale = decalScale;
			this.distanceFromGround = distFromGround;
			this.cullAngle = cullAngle;
			this.maxDecals = maxDecals;

			// The instantiated decals object holds every burn this factory makes; one is created
			// per factory.
			var newDecals = GameObject.Instantiate(decalsPrefab) as GameObject;
			if (newDecals == null) {
				throw new NullReferenceException ("Unable to load " + decalsPrefab.name);
			}
			decals = newDecals.GetComponentInChildren<DS_Decals>();
			if (decals == null)
			{
				throw new NullReferenceException("Prefab did not contain DS_Decals");
			}
			decalsMesh = new DecalsMesh(decals);
			decalsMeshCutter = new DecalsMeshCutter();
			// Cached once, so moving the decals object after construction is not reflected in
			// later burns.
			worldToDecalsMatrix = decals.CachedTransform.worldToLocalMatrix;
			projectors = new List<DecalProjector> ();
		}

		/// <summary>
		/// Instanties a shader with the given position
		/// </summary>
		/// <param name="position">the positon at which the decal will be instanised</param>
		public void MakeBurn(Vector3 position)
		{
			// At the cap the oldest projector is dropped before the raycast, so a missed raycast
			// still frees a slot and the count can fall below the cap.
			if (projectors.Count >= maxDecals)
			{
				DecalProjector oldestProjector = projectors [0];
				projectors.RemoveAt (0);
				decalsMesh.RemoveProjector (oldestProjector);
			}

			//detetmining the position
			var ray = new Ray (position, Vector3.down);
			RaycastHit hit;
			if (! Physics.Raycast (ray, out hit)) {
				return;
			}

			var collider = hit.collider.GetComponent<MeshCollider>();
			var meshFilter = hit.collider.GetComponent<MeshFilter>();
			if (collider == null && meshFilter == null) 
			{
				return;
			}

			// A MeshCollider's mesh is preferred; the MeshFilter mesh is used only when no
			// MeshCollider is present.
			var mesh = collider ? collider.sharedMesh : meshFilter.sharedMesh;
			if (mesh == null) 
			{
				return;
			}

			//determining rotation
			DecalProjector decalProj = new DecalProjector(position, Quaternion.identity, decalScale, cullAngle, distanceFromGround, 0, 0);
			// The projector is tracked in the list in the same order it is added to the mesh, so
			// index zero is always the oldest for recycling.
			projectors.Add (decalProj);
			decalsMesh.AddProjector(decalProj);
			var trasformToWorldMatrix = hit.collider.renderer.transform.localToWorldMatrix;
			// The hit mesh is converted from its own local space into the decals object's local
			// space before cutting.
			decalsMesh.Add(mesh, worldToDecalsMatrix, trasformToWorldMatrix);

			//cutting decals
			decalsMeshCutter.CutDecalsPlanes(decalsMesh);
			// Cutting must run before the offset and the render update, or the uploaded mesh would
			// hold uncut geometry.
			decalsMesh.OffsetActiveProjectorVertices();

			//rendering decals
			decals.UpdateDecalsMeshes(decalsMesh);
		}
	}
}
